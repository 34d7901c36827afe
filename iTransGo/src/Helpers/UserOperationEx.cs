namespace iTransGo.Helpers
{
    /// <summary>
    /// Codes for user actions in usage statistics. Every value is explicit, so reordering or
    /// inserting members never changes an existing code. Register codes skip 10001 and 10002, and
    /// the trim codes start at 11920 after the screen settings end at 11911; a new code must not
    /// reuse any listed number.
    /// </summary>
    public enum UserOperationEx
    {
        #region register operation

        //start register a license
        USER_OPERATION_REGIST = 10000,
        //register a license successfully
        USER_OPERATION_REGIST_SUCCESS = 10003,
        //register a license failued
        USER_OPERATION_REGIST_FAILED = 10004,
        #endregion

        //operate a link of buy
        USER_OPERATION_BUY = 11427,

        //open a file to preview or edit
        USER_OPERATION_OPENFILE = 11900,

        //set the FixMode
        USER_OPERATION_SETTING_FIX_MODE = 11901,

        //set the CustomMode
        USER_OPERATION_SETTING_CUSTOM_MODE = 11902,

        //set the fileSize->Default
        USER_OPERATION_SETTING_FILESIZE_DEFAULT = 11903,

        //set the fileSize->WhatsApp
        USER_OPERATION_SETTING_FILESIZE_WHATSAPP = 11904,

        //set the fileSize->Facebook
        USER_OPERATION_SETTING_FILESIZE_FACEBOOK = 11905,

        //set the fileSize->Youtube
        USER_OPERATION_SETTING_FILESIZE_YOUTUBE = 11906,

        //set the soundTrack->yes
        USER_OPERATION_SETTING_SOUNDTRACK_YES = 11907,

        //set the soundTrack->no
        USER_OPERATION_SETTING_SOUNDTRACK_NO = 11908,

        //set the screen->Original
        USER_OPERATION_SETTING_SCREEN_ORIGINAL = 11909,

        //set the screen->16:9
        USER_OPERATION_SETTING_SCREEN_16_9 = 11910,

        //set the screen->4:3
        USER_OPERATION_SETTING_SCREEN_4_3 = 11911,

        //A trim operation is initiated, area between begin and end will be cut.
        USER_OPERATION_START_CUT = 11920,

        //A trim operation is complete.The file is done for editing.
        USER_OPERATION_COMPLETE_CUT = 11921,
    }
}
