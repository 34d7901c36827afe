namespace DeviceService
{
    /// <summary>
    /// Restore selection, in the style of BackupOptions. Zero means everything.
    /// </summary>
    public class RecoveryOptions
    {
        /*! 恢复所有数据 */
        public static uint REVORY_SELECT_ALL = 0;
    }
}
