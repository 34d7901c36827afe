/*
 * Carries the data of a progress event: item counts, byte counts and the name of the current file,
 * which stay zero or null until set.
 */
using System;

namespace DeviceService
{
    public class ProgressChangedArgs : EventArgs
    {
        /*! 当前进度条位置 */
        public Int32 CurrentCount = 0;
        /*! 总数据量 */
        public Int32 TotalCount = 0;
        /*! 当前已操作的字节大小 */
        public Int64 CurrentSize = 0;
        /*! 总数据字节大小 */
        public Int64 TotalSize = 0;
        /*! 正在操作的文件名*/
        public string CurrentFileName;
    }
}
