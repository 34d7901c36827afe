/*
 * Converts one 29-byte packed bookmark record from native memory into strings, and can compare and
 * log bookmarks. Byte 0 is the folder flag, and bytes 1 and 5 hold the sibling and child pointers
 * that BookmarksData follows. The rest are 32-bit pointers to UTF-8 strings, plus an int position.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class Bookmark
    {
        public bool isFolder;
        public string pKey;
        public string name;
        public int position;
        public string url;
        public string parentKey;

        /// <summary>
        /// Holds the record's address after Parse. BookmarksData reads the child pointer through
        /// it, so it must point at live native memory.
        /// </summary>
        unsafe public ZpBookmark* data;


        public unsafe Bookmark(ZpBookmark* param)
        {
            Parse(param);
        }

        public unsafe void Clear()
        {
            this.isFolder = false;
            this.pKey = "";
            this.name = "";
            this.position = 0;
            this.url = "";
            this.parentKey = "";
            this.data = null;
        }

        public unsafe void Print()
        {
            Logger.GetInstance().logMessage("Bookmarks");
            Logger.GetInstance().logMessage("===========================");

            String bDir = this.isFolder ? "yes" : "no";

            Logger.GetInstance().logMessage(bDir);
            Logger.GetInstance().logMessage(this.pKey);
            Logger.GetInstance().logMessage(Module1.FromUtf8ToString(Module1.FromStringHandleToAnsi(this.name)));
            Logger.GetInstance().logMessage(string.Format("position:{0}", this.position));
            Logger.GetInstance().logMessage(this.url);
            Logger.GetInstance().logMessage(this.parentKey);

            Logger.GetInstance().logMessage("===========================");
            Logger.GetInstance().logMessage("Bookmarks End!");
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(Bookmark param)
        {
            if (
                param.isFolder == this.isFolder
                && param.pKey == this.pKey
                && param.name == this.name
                && param.url == this.url
                && param.parentKey == this.parentKey
                )
            {
                return true;
            }
            if (param.name == this.name && param.url == this.url)
            {
                this.Print();
                param.Print();
            }

            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(ZpBookmark* param)
        {
            this.Clear();

            // Odd offsets such as 9 and 13 show the record has no padding. Each pointer is read as
            // a 32-bit int, and a zero pointer yields "".
            this.isFolder = *((byte*)param) != 0;

            uint uTemp = (uint)(*(int*)((byte*)param + 9));
            this.pKey = uTemp == 0 ? "" : Module1.FromUtf8ToString(uTemp);


            uint uTemp2 = (uint)(*(int*)((byte*)param + 13));
            this.name = uTemp2 == 0 ? "" : Module1.FromUtf8ToString(uTemp2);

            // Position is a plain int at byte 17, between the name and url pointers.
            this.position = *(int*)((byte*)param + 17);

            uint uTemp3 = (uint)(*(int*)((byte*)param + 21));
            this.url = uTemp3 == 0 ? "" : Module1.FromUtf8ToString(uTemp3);


            uint uTemp4 = (uint)(*(int*)((byte*)param + 25));
            this.parentKey = uTemp4 == 0 ? "" : Module1.FromUtf8ToString(uTemp4);

            this.data = param;

            return true;
        }

    }
}
