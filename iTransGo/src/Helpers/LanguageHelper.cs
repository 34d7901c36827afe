using System.Windows;

namespace iTransGo.Helpers
{
    /// <summary>
    /// The application's strings (Resources/Strings.xaml, merged in App.xaml); a key it does not
    /// hold comes back as itself.
    /// </summary>
    public class LanguageHelper
    {
        static readonly LanguageHelper instance = new LanguageHelper();

        public static LanguageHelper GetInstance()
        {
            return instance;
        }

        public string GetString(string key)
        {
            return Application.Current?.TryFindResource(key) as string ?? key;
        }
    }
}
