/*
 * Collects bookmarks read from a native list and works out which ones are missing from another
 * set. Parse flattens the whole tree into one list, and op_Subtraction calls Bookmark.op_Equality
 * through Contains.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class BookmarksData
    {
        public List<Bookmark> bookmarks;

        public BookmarksData()
        {
            bookmarks = new List<Bookmark>();
        }

        public void Clear()
        {
            bookmarks.Clear();
        }

        public BookmarksData op_Subtraction(BookmarksData param)
        {
            if (bookmarks.Count == 0)
                return new BookmarksData();

            BookmarksData newbookmarkelements = new BookmarksData();
            {
                foreach (var t in bookmarks)
                {
                    if (!param.Contains(t))
                    {
                        newbookmarkelements.bookmarks.Add(t);
                    }
                }
                return newbookmarkelements;
            }
        }

        public void Add(Bookmark param)
        {
            bookmarks.Add(param);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Bookmark param)
        {
            
            foreach (var t in bookmarks)
            {
                if (param.op_Equality(t))
                {
                    return true;
                }
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(Bookmarks* param)
        {
            int count = 0;
            // The header is an int count, followed at byte 4 by a pointer to that many contiguous
            // 29-byte records. With a count of 2, records are read at base and base+29.
            if (*(int*)param > 0)
            {
                {
                 unsafe
                 {
                  int offset = 0;
                  Bookmarks* pBookmark = (Bookmarks*)((byte*)param + 4);

                  do
                   {
                    bookmarks.Add(new Bookmark((ZpBookmark*)((byte*)(*(int*)pBookmark) + offset)));

                    count++;
                    offset += 29;
                   } while (count < *(int*)param);
                  }
                }
            }

            int i = 0;

            // Walks the list breadth-first. For each entry it takes the first-child pointer at +5
            // and follows the sibling chain at +1. The loop re-reads bookmarks.Count, so appended
            // children are visited in turn and every depth is reached.
            if (bookmarks.Count > 0)
                do
                {
                    ZpBookmark* pChild = (ZpBookmark*)(*(int*)((byte*)(bookmarks[i].data) + 5));
                    if (pChild != null)
                    {
                        do
                        {
                            bookmarks.Add(new Bookmark(pChild));

                            pChild = (ZpBookmark*)(*(int*)((byte*)pChild + 1));
                        }
                        while (pChild != null);

                    }
                    i++;
                } while (i < bookmarks.Count);
            return true;
        }
    }
}
