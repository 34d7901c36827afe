/*
 * Wraps native photo and album pointers for one photo. The getters read through the photo pointer
 * and fall back to 0, 0L, -1 or null when it is unset. ThumbnailData copies the native thumbnail
 * bytes into a managed array. FileSize is a plain stored value, separate from the native record.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{
    public class PhotoInfoWrapper
    {
        unsafe Photos* m_PhotoInfo;             //!< 设备上的照片信息
        unsafe PhotoAlbum* m_PhotoAlbum;        //!< 设备上的相册信息
        byte[] thumbnailData;
        /// <summary>
        /// Starts null because ValueType is a reference type. FileSize returns null until a value
        /// is assigned.
        /// </summary>
        ValueType fileSize;

        public unsafe IPhotoAlbumType PhotoAlbumType
        {
            get {
                if (m_PhotoInfo != null)
                {
                    return (IPhotoAlbumType)(m_PhotoInfo->nAlbumType);
                }
                // Without a record the result is the enum value 0, which is returned whether or
                // not IPhotoAlbumType names it.
                return (IPhotoAlbumType)0;
            }
        }

        public unsafe ValueType DateCreated
        {
            get {
                if (m_PhotoInfo != null)
                {
                    return m_PhotoInfo->nDateCreated;
                }
                return 0L;
            }
        }

        public unsafe ValueType ImageSize
        {
            get {
                if (m_PhotoInfo != null)
                {
                    return m_PhotoInfo->nImageSize;
                }
                return 0L;
            }
        }

        public ValueType FileSize
        {
            get { return fileSize; }
            set { fileSize = value; }
        }

        public unsafe Int32 ID
        {
            get {
                if (m_PhotoInfo != null)
                {
                    return m_PhotoInfo->nPhotoID;
                }
                return -1;
            }
        }

        public unsafe byte[] ThumbnailData
        {
            get
            {
                // A record with a thumbnail size of zero also returns null, so callers cannot tell
                // it apart from a missing record.
                if (m_PhotoInfo == null || m_PhotoInfo->nThumbnailSize == 0)
                {
                    return null;
                }
                 // Each call allocates a new array and stores it in the field, replacing the
                 // earlier one. An array handed out before keeps its own contents.
                 thumbnailData = new byte[m_PhotoInfo->nThumbnailSize];
                 Marshal.Copy((IntPtr)m_PhotoInfo->pThumbnailData, thumbnailData, 0, m_PhotoInfo->nThumbnailSize);
                 return thumbnailData;
            }
        }

        public unsafe Photos* PhotoInfo
        {
            get { return m_PhotoInfo; }
            // Null is ignored. The getter returns the raw pointer, so callers can read the native
            // record directly.
            set {
                if (value != null)
                {
                    m_PhotoInfo = value;
                }
            }
        }

        public unsafe PhotoAlbum* PhotoAlbumInfo
        {
            get { return m_PhotoAlbum; }
            set {
                if (value != null)
                {
                    m_PhotoAlbum = value;
                }
            }
        }

        public unsafe PhotoInfoWrapper()
        {
            m_PhotoInfo = null;
            m_PhotoAlbum = null;
            thumbnailData = null;
         }
    }
}
