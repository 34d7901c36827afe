/*
 * Holds video entries taken from an array of native track records and offers the same list
 * operations as the music collection. Parse appends records of the video type, Contains searches
 * linearly with each Video's op_Equality, and op_Subtraction returns the entries missing from
 * another collection. It also has its own name cleaner, which drops the extension before mapping
 * reserved characters to digits.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DeviceService
{
    /*!
        设备的视频信息数据集合
    */
    public class VideosData
    {
        public List<Video> videos;

        public VideosData()
        {
            this.videos = new List<Video>();
        }

        public void Clear()
        {
            this.videos.Clear();
        }

        /// <summary>
        /// Cuts at the first dot, not the last, so "a.b.mp4" becomes "a"; then applies the digit
        /// mapping.
        /// </summary>
        public string ClearMediaName(string param)
        {
            // Unlike Media.ClearMediaName, this cuts the text at the first dot. A name starting
            // with a dot, such as ".mp4", becomes empty, and a name with no dot is only remapped.
            int dotIndex = param.IndexOf(".");
            if (dotIndex >= 0)
            {
                param = param.Substring(0, dotIndex);
            }

            // 修正特殊文字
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

        //! 重载了操作符-
        /*!
            重载了操作符-
        */
        [System.Runtime.CompilerServices.SpecialName]
        public VideosData op_Subtraction(VideosData param)
        {
            if (this.videos.Count == 0)
            {
                return new VideosData();
            }
            else
            {
                VideosData result = new VideosData();
                // Entries are added by reference and kept in source order; a Video that appears
                // twice here and nowhere in param appears twice in the result.
                foreach (Video i in this.videos)
                {
                    if (!param.Contains(i))
                    {
                        result.videos.Add(i);
                    }
                }
                return result;
            }
        }

        //! 增加一个视频信息数据
        /*!
            增加一个视频信息数据

            \param param 视频数据
        */
        public void Add(Video param)
        {
            this.videos.Add(param);
        }

        //! 查找视频数据是否存在
        /*!
            查找视频数据是否存在

            \param param 需要查找的视频数据
            \return 返回是否存在
        */
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Video param)
        {
            foreach (Video i in this.videos)
            {
                if (param.op_Equality(i))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the tracks of media type 2 among num native records.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(tractInfo* param, int num)
        {
            for (int i = 0; i < num; i++)
            {
                // i counts all records, skipped ones included, so types [2, 1, 2] give the kept
                // videos positions 0 and 2; the playlist position is always 0.
                Video item = new Video(param + i, 0, i);
                if (item.mediatype == 2)
                {
                    this.videos.Add(item);
                }
            }
            return true;
        }
    }
}
