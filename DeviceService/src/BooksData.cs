/*
 * Holds books read from a native array and finds which books of one set are absent from another,
 * using Book.op_Equality through Contains.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace DeviceService
{ 
    public class BooksData
    {
        public List<Book> books;

        public BooksData()
        {
            books = new List<Book>();
        }

        public void Clear()
        {
            books.Clear();
        }

        public BooksData op_Subtraction(BooksData param)
        {
            if (books.Count == 0)
                return new BooksData();

            BooksData newbookelements = new BooksData();

            foreach (var t in books)
            {
                if (!param.Contains(t))
                {
                   newbookelements.books.Add(t);
                }
            }
            return newbookelements;
        }

        public void Add(Book param)
        {
            books.Add(param);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Book param)
        {
            foreach (var t in books)
            {
                if (param.op_Equality(t))
                {
                    return true;
                }
            }
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool Parse(iBookInfo* param, int num)
        {
            if (num > 0)
            {
                iBookInfo* pBook = param;

                int count = num;
                do
                {
                    books.Add(new Book(pBook));

                    pBook = (iBookInfo*)((byte*)pBook + 821);
                    --count;
                } while (count > 0);
            }

            return true;
        }
    }
}
