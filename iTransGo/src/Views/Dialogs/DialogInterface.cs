/*
 * Defines the results a message dialog can return and the templates it can show; None is zero in
 * both.
 */
namespace iTransGo.Views.Dialogs
{
    public enum MessageDialogResult
    {
        None,
        OK,
        Cancel
    }

    public enum MessageDialogType
    {
        None,
        QuestionWithOKTemplate,
        QuestionWithOKCancelTemplate,
        InformationWithOKTemplate,
        ErrorWithOKTemplate,
        CongruatulationWhitOkTemplate,
        VersionCompareFailedTemplate
    }
}
