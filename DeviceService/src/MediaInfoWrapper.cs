using System;

namespace DeviceService
{
    /// <summary>
    /// Pairs a native track pointer with a selection flag and two list positions. Until a non-null
    /// pointer is set through the write-only TractInfo, the getters return fallback values: -1 for
    /// type, length and ID, and 0 for size.
    /// </summary>
    public class MediaInfoWrapper
    {
        unsafe tractInfo* m_pTractInfoInfo; //!媒体信息
        bool isSelected;                    //!< 是否选中
        int playListPos;                    //!< 在播放列表中的位置
        int tractListPos;                   //!< 媒体列表中的位置

        public unsafe int MediaType
        {
            get
            {
                if (m_pTractInfoInfo != null)
                {
                    return m_pTractInfoInfo->m_nMediaType;
                }
                // -1 cannot be mistaken for media type 1 or 2, the values that DownloadMusic and
                // DownloadVideo accept.
                return -1;

            }
        }

        public unsafe Int64 Size
        {
            get
            {
                if (m_pTractInfoInfo != null)
                {
                    return m_pTractInfoInfo->m_nSize;
                }
                // Unlike the other getters, this one falls back to 0, so a wrapper without a
                // record looks like a zero-byte track.
                return 0;
            }
        }

        public unsafe int Timelen
        {
            get
            {
                if (m_pTractInfoInfo != null)
                {
                    return m_pTractInfoInfo->m_nTimelen;
                }
                return -1;
            }
        }

        public unsafe Int64 ID
        {
            get
            {
                if (m_pTractInfoInfo != null)
                {
                    return m_pTractInfoInfo->m_nSyncID;
                }
                return -1;
            }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; }
        }

        public int PlayListPos
        {
            get { return playListPos; }
            set { playListPos = value; }
        }

        public int TractListPos
        {
            get { return tractListPos; }
            set { tractListPos = value; }
        }

        public unsafe tractInfo* TractInfo
        {
            set
            {
                // Null is ignored, so a record that has been set cannot be cleared through this
                // property.
                if (value != null)
                {
                    m_pTractInfoInfo = value;
                }
            }
        }

        /// <summary>
        /// playListPos and tractListPos keep their default value of 0.
        /// </summary>
        public unsafe MediaInfoWrapper()
        {
            this.m_pTractInfoInfo = null;
            this.isSelected = false;
        }
    }
}
