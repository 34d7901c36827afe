/*
 * Converts one 821-byte book record in native memory into managed fields, and can compare and log
 * books. Parse reads every field at a fixed byte offset. The strings sit inline in the record as
 * UTF-8 text, not behind pointers. The constructor only runs Parse, and BooksData uses op_Equality
 * to find which books in one set are absent from another.
 */
using System;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class Book
    {
        public String bookName;
        public int bookType;
        public Int64 bookSize;
        public String deviceBookName;
        public String deviceBookAuthor;
        public bool bookExistFlag;
        public String deviceBookPath;
        public long timeStamp;

        /// <summary>
        /// Holds the record's address after Parse, so the native memory must stay alive for as long
        /// as this pointer is read.
        /// </summary>
        unsafe public iBookInfo* data;

        public unsafe Book(iBookInfo* param)
        {
            Parse(param);
        }

        public void Clear()
        {
            bookName = "";
            bookType = 0;
            bookSize = 0;
            deviceBookName = "";
            deviceBookAuthor = "";
            bookExistFlag = false;
            deviceBookPath = "";
            timeStamp = 0;
        }

        public void print()
        {
            Logger.GetInstance().logMessage("===========");
            Logger.GetInstance().logMessage("Books");
            
            Logger.GetInstance().logMessage(bookName);
            Logger.GetInstance().logMessage(string.Format("bookType{0}",bookType));
            Logger.GetInstance().logMessage(string.Format("bookSize{0}",bookSize));
            Logger.GetInstance().logMessage(deviceBookName);
            Logger.GetInstance().logMessage(deviceBookAuthor);
            Logger.GetInstance().logMessage(deviceBookPath);
            Logger.GetInstance().logMessage(string.Format("timeStamp{0}", timeStamp));
            Logger.GetInstance().logMessage("Books End!");
            Logger.GetInstance().logMessage("===========");
        }

        /// <summary>
        /// Replaces each of ten punctuation characters with a digit, so "A/B:C?" becomes "A3B4C5".
        /// As a result, names that differ only in those characters versus the matching digits come
        /// out equal.
        /// </summary>
        public string ClearBookName(string param)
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

        [return: MarshalAs(UnmanagedType.U1)]
        public bool op_Equality(Book param)
        {
            if (
                param.bookName == this.bookName
                && param.bookType == this.bookType
                && param.deviceBookAuthor == this.deviceBookAuthor
                && param.bookExistFlag == this.bookExistFlag
                )
            {
                return true;
            }
            if (param.bookName == this.bookName)
            {
                param.print();
                this.print();
            }

            return false;

        }

        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool Parse(iBookInfo* param)
        {
            this.Clear();

            // The name is the inline buffer at bytes 0 to 199, passed through ClearBookName.
            this.bookName = param == null ? "" : ClearBookName(Module1.FromUtf8ToString((sbyte*)param));


            // Type is the int at byte 200 and size is the 8-byte value at 204, so the next field
            // starts at 212.
            this.bookType = *(int*)((byte*)param + 200);
            this.bookSize = *(long*)((byte*)param + 204);


            // The device name buffer runs from byte 212 to 411, and the author buffer from 412 to
            // 611.
            iBookInfo * pBookInfo = (iBookInfo*)((byte*)param + 212);
            this.deviceBookName = pBookInfo == null ? "":Module1.FromUtf8ToString((sbyte*)pBookInfo);



            iBookInfo* pBookInfo2 = (iBookInfo*)((byte*)param + 412);
            this.deviceBookAuthor = pBookInfo2 == null ? "" : Module1.FromUtf8ToString((sbyte*)pBookInfo2);

            // This is a single byte at 612, and any non-zero value counts as true.
            this.bookExistFlag = *((byte*)param + 612) != 0;

            // The device path is an inline buffer from byte 613 up to the time stamp.
            this.deviceBookPath = Module1.FromUtf8ToString((sbyte*)param + 613);

            // The 8-byte time stamp at 813 ends the record at 821, the stride BooksData steps by.
            this.timeStamp = *(long*)((byte*)param + 813);

            this.data = param;

            return true;
        }

    }
}
