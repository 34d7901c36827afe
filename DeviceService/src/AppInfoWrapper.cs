/*
 * Wraps a pointer to a native app record and exposes its app size, document size and icon bytes.
 * The pointer starts null and can only be set through a write-only property that ignores null.
 * Until it is set, the size getters return a boxed 0L and Icon returns null.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{
    public class AppInfoWrapper
    {
        unsafe AppListInfo_t* m_AppInfo; //!< 应用的信息

        public unsafe ValueType AppSize
        {
            get
            {
                if (m_AppInfo != null)
                {
                    // The value is boxed into a ValueType, so callers must unbox or convert it to
                    // read the number.
                    return m_AppInfo->appSize;
                }
                return 0L;
            }
        }

        public unsafe ValueType DocumentSize
        {
            get
            {
                if (m_AppInfo != null)
                {
                    return m_AppInfo->documentSize;
                }
                return 0L;
            }
        }

        public unsafe byte[] Icon
        {
            get
            {
                if (m_AppInfo == null)
                {
                    return null;
                }
                // Each call allocates a new array and copies iconDataSize bytes out of native
                // memory, so callers own the array they get. The pointer must stay valid until the
                // copy ends.
                byte[] ret = new byte[m_AppInfo->iconDataSize];
                Marshal.Copy((IntPtr)m_AppInfo->iconData, ret, 0, m_AppInfo->iconDataSize);
                return ret;
            }
        }

        public unsafe AppListInfo_t* AppInfo
        {
            set
            {
                // Null is ignored, so once a record is set it cannot be cleared back to null
                // through this property.
                if (value != null)
                {
                    m_AppInfo = value;
                }
            }
        }

        public unsafe AppInfoWrapper()
        {
            m_AppInfo = null;
        }
    }
}
