/*
 * Keeps a managed copy of one native track record. The constructor calls Parse. Parse clears the
 * fields, converts each string pointer that is not 0 from UTF-8, trims the album and makes the
 * title fit for a file name. It also copies the numeric fields and list positions and keeps the
 * raw record pointer. op_Equality compares the metadata, and print writes every field to the log.
 */
using System;

namespace DeviceService
{
    public class Media
    {
        public string artist;       //!< 媒体信息:艺术家
        public string album;        //!< 媒体信息:专辑
        public string title;        //!< 媒体信息：媒体名
        public string remotePath;   //!< 媒体信息：远程PATH
        public string fileType;     //!< 媒体信息：媒体格式
        public string extend;       //!< 媒体信息：扩展名
        public int mediatype;       //!< 媒体信息：媒体类型
        public Int64 size;          //!< 媒体信息：大小
        public int timelen;         //!< 媒体信息：播放时长
        public Int64 syncID;        //!< 同步ID
        public int PlayListPos;     //!< 播放列表位置
        public int TrackListPos;    //!< 媒体列表位置
        /// <summary>
        /// Parse stores the pointer itself, not a copy of the record, so reading through data later
        /// depends on the native record still being valid.
        /// </summary>
        public unsafe tractInfo* data;
        public unsafe Media(tractInfo* param, int paramPlayListPos, int paramTrackListPos)
        {
            this.Parse(param, paramPlayListPos, paramTrackListPos);
        }
        
        /// <summary>
        /// Resets the strings to "" and the numbers to 0, but leaves PlayListPos, TrackListPos and
        /// data as they were. Parse sets those right after calling Clear.
        /// </summary>
        public virtual void Clear()
        {
            artist = "";
            album = "";
            title = "";
            remotePath = "";
            fileType = "";
            extend = "";
            mediatype = 0;
            size = 0;
            timelen = 0;
            syncID = 0;
        }
        
        public void print()
        {
            Logger.GetInstance().logMessage("================");
            Logger.GetInstance().logMessage("Medias");
            Logger.GetInstance().logMessage(this.artist);
            Logger.GetInstance().logMessage(this.album);
            Logger.GetInstance().logMessage(this.title);
            Logger.GetInstance().logMessage(this.remotePath);
            Logger.GetInstance().logMessage(this.fileType);
            Logger.GetInstance().logMessage(this.extend);
            Logger.GetInstance().logMessage(string.Format("mediatype{0}", this.mediatype));
            Logger.GetInstance().logMessage(string.Format("size{0}", this.size));
            Logger.GetInstance().logMessage(string.Format("timelen{0}", this.timelen));
            Logger.GetInstance().logMessage(string.Format("syncID{0}", this.syncID));
            Logger.GetInstance().logMessage("Medias End!");
            Logger.GetInstance().logMessage("================");
        }
        
        /// <summary>
        /// Uses the same character-to-digit mapping as DeviceManager.ClearLocalFileName. For
        /// example, "AC/DC: Live?" becomes "AC3DC4 Live5".
        /// </summary>
        public virtual string ClearMediaName(string param)
        {
            param = param.Replace('\"', '1');
            param = param.Replace('\\', '2');
            param = param.Replace('/', '3');
            param = param.Replace(':', '4');
            param = param.Replace('?', '5');
            param = param.Replace('<', '6');
            param = param.Replace('>', '7');
            param = param.Replace('|', '8');
            param = param.Replace('*', '9');
            param = param.Replace('&', '0');
            return param;
        }

        //! 重载了操作符==
        /*!
            重载了操作符==
        */
        [System.Runtime.CompilerServices.SpecialName]
        public virtual bool op_Equality(Media param)
        {
            // Compares seven fields. remotePath, timelen, syncID and the list positions are left
            // out, so two records that differ only there count as equal. A null param throws
            // NullReferenceException. The method is an instance method, so it is called as
            // a.op_Equality(b); the == operator on two Media references still compares references.
            if (param.artist == this.artist
                && param.album == this.album
                && param.title == this.title
                && param.fileType == this.fileType
                && param.extend == this.extend
                && param.mediatype == this.mediatype
                && param.size == this.size)
            {
                return true;
            }
            else
            {
                // When the titles match but another field differs, for example the same title with
                // a different size, both records are written to the log.
                if (param.title == title)
                {
                    print();
                    param.print();
                }
                return false;
            }
        }
        
        /// <summary>
        /// A string field equal to 0 counts as absent and becomes "". Only album is trimmed and
        /// only title is passed through ClearMediaName. extend is read from m_url. The method
        /// returns true in every case.
        /// </summary>
        public virtual unsafe bool Parse(tractInfo* param, int paramPlayListPos, int paramTrackListPos)
        {
            this.Clear();
            if (param->m_artist == 0)
            {
                artist = "";
            }
            else
            {
                artist = Module1.FromUtf8ToString(param->m_artist);
            }
            if (param->m_album == 0)
            {
                album = "";
            }
            else
            {
                album = Module1.FromUtf8ToString(param->m_album).Trim();
            }
            if (param->m_name == 0)
            {
                title = "";
            }
            else
            {
                title = ClearMediaName(Module1.FromUtf8ToString(param->m_name));
            }
            if (param->m_remotePath == 0)
            {
                remotePath = "";
            }
            else
            {
                remotePath = Module1.FromUtf8ToString(param->m_remotePath);
            }
            if (param->m_fileType == 0)
            {
                fileType = "";
            }
            else
            {
                fileType = Module1.FromUtf8ToString(param->m_fileType);
            }
            if (param->m_url == 0)
            {
                extend = "";
            }
            else
            {
                extend = Module1.FromUtf8ToString(param->m_url);
            }
            mediatype = param->m_nMediaType;
            size = param->m_nSize;
            timelen = param->m_nTimelen;
            syncID = param->m_nSyncID;
            data = param;
            PlayListPos = paramPlayListPos;
            TrackListPos = paramTrackListPos;
            return true;
        }
    }
}
