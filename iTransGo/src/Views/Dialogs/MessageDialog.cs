/*
 * Shows a message through a standard WPF MessageBox whose icon and buttons depend on the type.
 * Question types get the question icon, error and version-compare types the error icon, and all
 * others the information icon. Only QuestionWithOKCancelTemplate adds a Cancel button, and the
 * caption is the localized app title.
 */
using System.Windows;
using iTransGo.Helpers;

namespace iTransGo.Views.Dialogs
{
    /// <summary>
    /// A message over its owner window; only the OK-Cancel question can answer Cancel.
    /// </summary>
    public static class MessageDialog
    {
        public static MessageDialogResult ShowMessage(string message, Window owner, MessageDialogType type)
        {
            MessageBoxButton buttons = type == MessageDialogType.QuestionWithOKCancelTemplate ? MessageBoxButton.OKCancel : MessageBoxButton.OK;
            MessageBoxImage image = MessageBoxImage.Information;
            if (type == MessageDialogType.QuestionWithOKTemplate || type == MessageDialogType.QuestionWithOKCancelTemplate)
            {
                image = MessageBoxImage.Question;
            }
            else if (type == MessageDialogType.ErrorWithOKTemplate || type == MessageDialogType.VersionCompareFailedTemplate)
            {
                image = MessageBoxImage.Error;
            }
            string caption = LanguageHelper.GetInstance().GetString("app_title");
            // A null owner shows the box unowned instead of passing null to the owner overload.
            MessageBoxResult result = owner == null
                ? MessageBox.Show(message, caption, buttons, image)
                : MessageBox.Show(owner, message, caption, buttons, image);
            // Any result other than OK is reported as Cancel.
            return result == MessageBoxResult.OK ? MessageDialogResult.OK : MessageDialogResult.Cancel;
        }
    }
}
