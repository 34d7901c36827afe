/*
 * Holds one shared instance of each view model, so every view that reaches it through GetInstance
 * works on the same object.
 */
using iTransGo.ViewModels;

namespace iTransGo.Helpers
{
    /// <summary>
    /// The view models the views share.
    /// </summary>
    public class ViewModelsHelper
    {
        static readonly ViewModelsHelper instance = new ViewModelsHelper();

        public iTunesRepairViewModel iTunesRepairViewModel = new iTunesRepairViewModel();

        public static ViewModelsHelper GetInstance()
        {
            return instance;
        }
    }
}
