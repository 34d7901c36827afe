/*
 * Represents one connected device to the rest of the program and forwards work to the native layer
 * through Module1 calls and a set of native manager pointers. The constructor sets every pointer
 * to null and the handle to zero. Most size getters return figures cached in m_deviceDiskInfo
 * instead of querying the device, and some of them throw first when their manager pointer is still
 * null. The state checks throw when no handle is bound, and the Find My iPhone check runs under a
 * per-instance mutex. Media download and upload accept a native track record and build local and
 * remote paths from it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace DeviceService
{
    unsafe public partial class DeviceManager : IDisposable
    {
        /// <summary>
        /// A single static mutex shared by every DeviceManager instance.
        /// </summary>
        public static Mutex _mut = new Mutex();
        /// <summary>
        /// CheckIsFindMyiPhoneMutex makes concurrent IsFindMyiPhoneOpen calls on this instance take
        /// turns.
        /// </summary>
        public Mutex CheckIsFindMyiPhoneMutex;
        public Mutex CheckiCloudMutex;
        public Mutex CheckiCareFoneMutex;
        /// <summary>
        /// The constructor does not assign this field. Every size getter dereferences it, so it
        /// must be set before any of them is called, or the call throws NullReferenceException.
        /// </summary>
        public DeviceDiskInfo m_deviceDiskInfo;
        /// <summary>
        /// Zero means no device is bound, and IsUnlock and IsFindMyiPhoneOpen throw in that case.
        /// </summary>
        public int m_deviceHandle = 0;
        unsafe IIanyManager* m_ianyManager;//!< iOS的总的管理
        unsafe IInfoManager* m_infoManager;//!< iOS剩余空间管理
        unsafe IToolManager* m_toolManager;//!< iOS的相关工具的管理
        unsafe IIPhotoManager* m_photoManager;            //!< iOS照片/相机胶卷管理
        unsafe IMediaManager* m_mediaManager;//!< iOS媒体数据管理
        unsafe IFileManager* m_fileManager;  //!< iOS的文件（系统/App）管理
        unsafe IAppManager* m_AppManager;    //!< iOS的应用管理
        unsafe IBookManager* m_iBookManager; //!< iOS的电子书管理
        bool isBackuping;
        bool isRecoverying;
        double m_RecoveryProgress;

        static int IOSInitResult = -1;

        /// <summary>
        /// Because every manager pointer starts null, the guarded getters throw "Not Init or Init
        /// failed" until those pointers are assigned.
        /// </summary>
        public DeviceManager()
        {
            this.m_deviceHandle = 0;
            this.m_ianyManager = null;
            this.m_infoManager = null;
            this.m_toolManager = null;
            this.m_photoManager = null;
            this.m_mediaManager = null;
            this.m_fileManager = null;
            this.m_AppManager = null;
            this.m_iBookManager = null;
            this.isBackuping = false;
            this.isRecoverying = false;
            this.m_RecoveryProgress = 0;
            CheckIsFindMyiPhoneMutex = new Mutex();
            CheckiCloudMutex = new Mutex();
            CheckiCareFoneMutex = new Mutex();
        }

        private void _Dispose()
        {
        }

        public bool IsUnlock()
        {
            if (this.m_deviceHandle == 0)
            {
                throw new Exception("deviceHandle is null");
            }
            // Only a return of exactly 1 counts as unlocked; any other value, including an error
            // code, gives false.
            return Module1.WiredConnEx(this.m_deviceHandle) == 1;
        }

        /// <summary>
        /// Static, so it works on any handle passed in instead of this instance's handle. Only a
        /// status of 0 counts as normal.
        /// </summary>
        static public bool IsNormal(int deviceHandle)
        {
            if (deviceHandle == 0)
            {
                throw new Exception("deviceHandle is null");
            }
            return Module1.WiredConnGetStatus(deviceHandle) == 0;
        }

        public bool IsFindMyiPhoneOpen()
        {
            if (this.m_deviceHandle == 0)
            {
                throw new Exception("deviceHandle is null");
            }
            // A Mutex is owned by the thread that waits on it, so the release must run on that
            // same thread.
            CheckIsFindMyiPhoneMutex.WaitOne();
            bool result = Module1.IsOpeniCloudEx(this.m_deviceHandle);
            CheckIsFindMyiPhoneMutex.ReleaseMutex();
            return result;
        }

        public bool BackupPhoneData(string localPath, ValueType options, string UUID)
        {
            // Passes all three arguments unchanged to BackupDataByWay1.
            return BackupDataByWay1(localPath, options, UUID);
        }

        /// <summary>
        /// The m_infoManager check only decides whether to throw. The value returned is the cached
        /// appSize, with no native call.
        /// </summary>
        public unsafe long GetAppSize()
        {
            if (this.m_infoManager == null)
            {
                throw new Exception("Not Init or Init failed");
            }
            Logger.GetInstance().logMessage(string.Format("GetAPPSize handle:{0},size{1}", this.m_deviceHandle, m_deviceDiskInfo.appSize));
            return m_deviceDiskInfo.appSize;
        }

        public bool GetAllVoiceNotes()
        {
            return false;
        }

        /// <summary>
        /// Unlike GetAppSize, this getter has no manager check, so it returns the cached figure
        /// even before init.
        /// </summary>
        public long GetVoiceMemoSize()
        {
            Logger.GetInstance().logMessage(string.Format("GetVoiceMemoSize(handle:{0},size{1})", this.m_deviceHandle, m_deviceDiskInfo.voiceMemoSize));
            return m_deviceDiskInfo.voiceMemoSize;
        }

        public long GetPhotosSize()
        {
            Logger.GetInstance().logMessage(string.Format("GetPhotosSize handle:{0} size{1}", this.m_deviceHandle, m_deviceDiskInfo.photoSize));
            return m_deviceDiskInfo.photoSize;
        }

        public unsafe long GetVideoSize()
        {
            if (this.m_mediaManager == null)
            {
                throw new Exception("Not Init or Init failed");
            }
            Logger.GetInstance().logMessage(string.Format("GetVideoSize handle:{0}", this.m_deviceHandle));
            return m_deviceDiskInfo.videoSize;
        }

        public unsafe long GetMusicSize()
        {
            if (this.m_mediaManager == null)
            {
                throw new Exception("Not Init or Init failed");
            }
            Logger.GetInstance().logMessage(string.Format("GetMusicSize handle:{0}", this.m_deviceHandle));
            return m_deviceDiskInfo.musicSize;
        }

        /// <summary>
        /// Only a track whose m_nMediaType is 1 is accepted; any other type returns -1 without
        /// calling DownloadMedias. DownloadVideo below applies the same rule with type 2. param
        /// must not be null.
        /// </summary>
        public unsafe int DownloadMusic(tractInfo* param, string dataFilePath)
        {
            if (param->m_nMediaType != 1)
            {
                return -1;
            }
            else
            {
                return DownloadMedias(param, dataFilePath);
            }
        }

        public unsafe int DownloadVideo(tractInfo* param, string dataFilePath)
        {
            if (param->m_nMediaType != 2)
            {
                return -1;
            }
            else
            {
                return DownloadMedias(param, dataFilePath);
            }
        }

        /// <summary>
        /// Copies the track's file from dataFilePath, where DownloadMusic or DownloadVideo left it,
        /// onto the device at the track's remote path; 1 on success, 0 on failure.
        /// </summary>
        public unsafe int UploadMedias(tractInfo* param, string dataFilePath)
        {
            CheckInit(this.m_fileManager);
            // The remote path comes from a Media parsed from the same track, and that Media's list
            // positions do not matter here. A track whose m_remotePath is 0 therefore yields an
            // empty remote path.
            return Module1.UploadFile(this.m_fileManager, LocalMediaFile(param, dataFilePath), new Media(param, 0, 0).remotePath);
        }

        public unsafe long GetIBookSize()
        {
            if (this.m_iBookManager == null)
            {
                throw new Exception("Not Init or Init failed");
            }
            Logger.GetInstance().logMessage(string.Format("GetIBookSize handle:{0} size{1}", this.m_deviceHandle, this.m_deviceDiskInfo.bookSize));
            return this.m_deviceDiskInfo.bookSize;
        }

        public long GetRingtonesSize()
        {
            Logger.GetInstance().logMessage(string.Format("GetRingtonesSize(handle:{0})", this.m_deviceHandle));
            return m_deviceDiskInfo.ringtoneSize;
        }

        public bool GetAllRingtones()
        {
            return true;
        }

        /// <summary>
        /// Replaces ten characters with digits to make a string usable as a file name, for example
        /// "a/b:c" becomes "a3b4c". Different inputs can produce the same name: "a?b" and "a5b"
        /// both become "a5b".
        /// </summary>
        private string ClearLocalFileName(string LocalFileName)
        {
            LocalFileName = LocalFileName.Replace('\"', '1');
            LocalFileName = LocalFileName.Replace('\\', '2');
            LocalFileName = LocalFileName.Replace('/', '3');
            LocalFileName = LocalFileName.Replace(':', '4');
            LocalFileName = LocalFileName.Replace('?', '5');
            LocalFileName = LocalFileName.Replace('<', '6');
            LocalFileName = LocalFileName.Replace('>', '7');
            LocalFileName = LocalFileName.Replace('|', '8');
            LocalFileName = LocalFileName.Replace('*', '9');
            LocalFileName = LocalFileName.Replace('&', '0');
            return LocalFileName;
        }

        /// <summary>
        /// Dispose() calls this with true and suppresses finalization. A subclass overrides this
        /// method to release its own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this._Dispose();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
