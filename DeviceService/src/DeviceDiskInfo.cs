/*
 * Holds the storage figures of one device, in bytes, split by category. The figures come from one
 * of two sources. LoadFromDiskInfo copies them all from a native disk-info record.
 * LoadFromDeviceInfo takes the capacity totals from a DeviceInfoWrapper and fills five media
 * categories through the Count methods of this partial class. init only stores the native manager
 * pointers and the device handle for the class to keep, and Clear zeroes every figure.
 */
using System;
namespace DeviceService
{
    unsafe public partial class DeviceDiskInfo
    {
        /// <summary>
        /// Counter that Clear resets to zero along with the sizes.
        /// </summary>
        int getDiskInfoTimes = 0;
        public Int64 userDataSize = 0;      //!< 用户数据总Size
        public Int64 restUserDataSize = 0;  //!< 用户数据剩余Size
        public Int64 systemSize = 0;        //!< 系统总Size
        public Int64 restSystemSize = 0;    //!< 系统剩余Size
        public Int64 musicSize = 0;         //!< 音频数据Size
        public Int64 ringtoneSize = 0;      //!< 铃声数据Size
        public Int64 voiceMemoSize = 0;     //!< 语音备忘录Size
        public Int64 videoSize = 0;         //!< 视频数据Size
        public Int64 photoSize = 0;         //!< 照片数据Size
        public Int64 bookSize = 0;          //!< iBook数据Size
        public Int64 appSize = 0;           //!< 应用数据Size
        public Int64 mobileDisk = 0;        //!< Mobile磁盘数据Size
        unsafe IInfoManager* m_infoManager;         //!< iOS剩余空间管理
        unsafe IIanyManager* m_iAnyManager;         //!< iOS设备管理
        unsafe IIPhotoManager* m_photoManager;          //!< iOS照片/相机胶卷管理
        unsafe IMediaManager* m_mediaManager;//!< iOS媒体数据管理
        unsafe IAppManager* m_AppManager;    //!< iOS的应用管理
        unsafe IBookManager* m_iBookManager; //!< iOS的电子书管理
        int m_deviceHandle;

        public DeviceDiskInfo()
        {
            Clear();
        }

        //! 清空设备信息的各个值的大小
        /*!
            清空设备信息的各个值的大小
        */
        public void Clear()
        {
            userDataSize = 0;
            restUserDataSize = 0;
            systemSize = 0;
            restSystemSize = 0;
            musicSize = 0;
            ringtoneSize = 0;
            voiceMemoSize = 0;
            videoSize = 0;
            photoSize = 0;
            bookSize = 0;
            appSize = 0;
            mobileDisk = 0;
            getDiskInfoTimes = 0;
        }

        /// <summary>
        /// Only stores the pointers and the handle. It makes no native call and checks none of them
        /// for null.
        /// </summary>
        public void init(IIanyManager* iAnyManager, IInfoManager* infoManager, IIPhotoManager* photoManager, IMediaManager* mediaManager, IAppManager* AppManager, IBookManager* iBookManager, int deviceHandle)
        {
            this.m_iAnyManager = iAnyManager;
            this.m_infoManager = infoManager;
            this.m_photoManager = photoManager;
            this.m_mediaManager = mediaManager;
            this.m_AppManager = AppManager;
            this.m_iBookManager = iBookManager;
            this.m_deviceHandle = deviceHandle;
        }


        /// <summary>
        /// param must point to a valid record; it is dereferenced without a null check. Four source
        /// fields have other names here: soundSize, recordSize, ibookSize and mobileSize feed
        /// ringtoneSize, voiceMemoSize, bookSize and mobileDisk.
        /// </summary>
        public void LoadFromDiskInfo(DiskInfo_tag* param)
        {
            userDataSize = param->userDataSize;
            restUserDataSize = param->restUserDataSize;
            systemSize = param->systemSize;
            restSystemSize = param->restSystemSize;
            musicSize = param->musicSize;
            ringtoneSize = param->soundSize;
            voiceMemoSize = param->recordSize;
            videoSize = param->videoSize;
            photoSize = param->photoSize;
            bookSize = param->ibookSize;
            appSize = param->appSize;
            mobileDisk = param->mobileSize;
        }

        /// <summary>
        /// ringtoneSize, voiceMemoSize and mobileDisk are not assigned here. They keep their
        /// earlier value: zero after Clear, or whatever LoadFromDiskInfo last stored.
        /// </summary>
        public void LoadFromDeviceInfo(DeviceInfoWrapper param)
        {
            userDataSize = param.TotalDataCapacity;
            restUserDataSize = param.TotalDataAvailable;
            systemSize = param.TotalSystemCapacity;
            restSystemSize = param.TotalSystemAvailable;
            // These five figures are computed in this order, one Count call each, instead of being
            // read from param.
            musicSize = CountMusicSize();
            videoSize = CountVideoSize();
            photoSize = CountPhotoSize();
            bookSize = CountiBookSize();
            appSize = CountAppSize();

        }
    }
}
