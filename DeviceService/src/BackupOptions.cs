/*
 * Defines the bit masks a caller combines into the options value for a backup. Every mask except
 * the zero one is a single shifted bit. A combined value is built with bitwise OR and tested with
 * bitwise AND against each mask, so a value of 0 contains no individual bits.
 */
namespace DeviceService
{
    /// <summary>
    /// The fields are static and not const or readonly, so any code can assign them at run time,
    /// and none of them can serve as a case label in a switch.
    /// </summary>
    public class BackupOptions
    {
        /*! 备份所有数据 */
        public static uint BACKUP_SELECT_ALL = 0;
        /*! 备份胶卷照片*/
        public static uint BACKUP_CAMERA_ROLL = 1 << 0;
        /*! 备份非App的照片*/
        public static uint BACKUP_APP_PHOTOS = 1 << 1;
        /*! 备份非App的视频*/
        public static uint BACKUP_APP_VIDEOS = 1 << 2;
        /*! 备份短信*/
        public static uint BACKUP_MESSAGES = 1 << 3;
        /*! 备份短信附件*/
        public static uint BACKUP_MESSAGE_ATTACHMENTS = 1 << 4;
        /*! 备份联系人*/
        public static uint BACKUP_CONTACTS = 1 << 5;
        /*! 备份语音邮件
            作用于：iPhone*/
        public static uint BACKUP_VOICEMAIL = 1 << 6;
        /*! 备份呼叫记录*/
        public static uint BACKUP_CALLHISTORY = 1 << 7;
        /*! 备份备忘录*/
        public static uint BACKUP_NOTES = 1 << 8;
        /*! 备份日历提示*/
        public static uint BACKUP_CALENDAR_REMINDER = 1 << 9;
        /*! 备份书签*/
        public static uint BACKUP_SAFARI_BOOKMARK = 1 << 10;
        /*! 备份设备上的某个App的数据*/
        public static uint BACKUP_APP_DOCUMENT = 1 << 11;
        /*! 备份语音备忘录*/
        public static uint BACKUP_VOICEMEMOS = 1 << 12;
        /*! 备份Whatsapp*/
        public static uint BACKUP_WHATSAPP = 1 << 13;
        /*! 备份Tango */
        public static uint BACKUP_TANGO = 1 << 14;
        /*! 备份Viber各个数据*/
        public static uint BACKUP_VIBER = 1 << 15;
        /*! 备份Kik所有数据*/
        public static uint BACKUP_KIK = 1 << 16;
        /*! 备份Kik附件数据*/
        public static uint BACKUP_KIK_ATC = 1 << 16;
        /*! 备份全部的聊天软件数据*/
        public static uint BACKUP_MESSAGERS = 1 << 13;
    }
}
