/*
 * Builds a list of Music entries from an array of native track records and supports a set-style
 * difference. Parse appends the wanted records, Contains does a linear search with each entry's
 * own op_Equality, and op_Subtraction keeps this set's entries that the other set lacks. Entries
 * are shared by reference, so a difference result holds the same Music objects as its source.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DeviceService
{
    /// <summary>
    /// Collection of Music entries compared with Media equality rules.
    /// </summary>
    public class MusicsData
    {
        public List<Music> musics;//!< 音频列表

        public MusicsData()
        {
            this.musics = new List<Music>();
        }

        //! 清空里面设置的数据
        /*!
            清空里面设置的数据
        */
        public void Clear()
        {
            this.musics.Clear();
        }

        [System.Runtime.CompilerServices.SpecialName]
        public MusicsData op_Subtraction(MusicsData param)
        {
            if (this.musics.Count == 0)
            {
                return new MusicsData();
            }
            else
            {
                MusicsData result = new MusicsData();
                foreach (Music i in this.musics)
                {
                    // Each check scans all of param, so the cost grows with the product of both
                    // counts; unmatched duplicates in this list all survive, in their original
                    // order.
                    if (!param.Contains(i))
                    {
                        result.musics.Add(i);
                    }
                }
                return result;
            }
        }

        public void Add(Music param)
        {
            this.musics.Add(param);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Music param)
        {
            foreach (Music i in this.musics)
            {
                if (param.op_Equality(i))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Adds the tracks of media type 1 among num native records.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(tractInfo* param, int num)
        {
            for (int i = 0; i < num; i++)
            {
                // i indexes the whole native array, skipped records included, so types [1, 2, 1]
                // give the kept tracks positions 0 and 2.
                Music item = new Music(param + i, 0, i);
                if (item.mediatype == 1)
                {
                    this.musics.Add(item);
                }
            }
            return true;
        }
    }
}
