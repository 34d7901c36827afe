/*
 * Builds native-style records in low memory for the parser tests. Slots is the core: it writes
 * each value as a 4-byte slot and returns the block, and the other helpers nest blocks by storing
 * one block's address as a number inside another. Notes, Calendars, Bookmarks and Contacts then
 * hand the outer block to the matching Data class's Parse and return the parsed object. Addresses
 * are kept as 32-bit numbers, so every block must come from LowMemory for the casts to hold.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace DeviceService.Tests
{
    /// <summary>
    /// Lays records out below 2 GB as the native layer does: 4-byte slots holding a string's
    /// address (for a string), a number (for an int) or 0 (for null).
    /// </summary>
    public static unsafe class NativeRecords
    {
        /// <summary>
        /// Lays out one record every stride bytes, with its values starting first bytes into the
        /// record. For example, Slots(24, 0, a, b) puts b's third value at block + 24 + 8 = block +
        /// 32. Any value other than a string, null or boxed int throws InvalidCastException at the
        /// unbox.
        /// </summary>
        public static byte* Slots(int stride, int first, params object[][] records)
        {
            // The block holds exactly records.Length strides. A record with more values than fit
            // its stride would spill into the next one.
            byte* block = LowMemory.Alloc((uint)(stride * records.Length));
            for (int j = 0; j < records.Length; j++)
            {
                for (int k = 0; k < records[j].Length; k++)
                {
                    object value = records[j][k];
                    *(uint*)(block + j * stride + first + 4 * k) = value is string text ? LowMemory.String(text, Encoding.UTF8) : value == null ? 0 : (uint)(int)value;
                }
            }
            return block;
        }

        /// <summary>
        /// Truncates the pointer to 32 bits. This keeps the address only because LowMemory places
        /// blocks low enough for an int.
        /// </summary>
        public static int Address(byte* block)
        {
            return (int)block;
        }

        /// <summary>
        /// Copies the text's UTF-8 bytes and then a zero terminator into a fixed buffer inside a
        /// record. It writes no length of its own.
        /// </summary>
        public static void Inline(byte* buffer, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text + "\0");
            Marshal.Copy(bytes, 0, (System.IntPtr)buffer, bytes.Length);
        }

        public static NotesData Notes(params object[][] notes)
        {
            // The tag lives on the stack, so Parse must read it during this call. Each note takes
            // 24 bytes, with its five values in the first 20.
            Notes_tag tag = new Notes_tag { NoteCount = notes.Length, Notes = (ZpNote*)Slots(24, 0, notes) };
            NotesData data = new NotesData();
            data.Parse(&tag);
            return data;
        }

        /// <summary>
        /// One calendar: title, read-only flag and its events (each: start, end, summary,
        /// location, description).
        /// </summary>
        public static object[] Calendar(string title, int readOnly, params object[][] events)
        {
            // Each event gets a leading 0 slot, so its five values sit at offsets 4 to 20 of a
            // 24-byte record.
            object[][] slots = new object[events.Length][];
            for (int i = 0; i < events.Length; i++) slots[i] = new object[] { 0 }.Concat(events[i]);
            // The five slots make up one 20-byte calendar record, as Calendars expects: 0, title,
            // flag, event count and the address of the events block.
            return new object[] { 0, title, readOnly, events.Length, Address(Slots(24, 0, slots)) };
        }

        public static CalendarsData Calendars(params object[][] calendars)
        {
            CalendarsData data = new CalendarsData();
            // The outer 8-byte header holds the calendar count and the address of the 20-byte
            // calendar records.
            data.Parse((Calendarks*)Slots(8, 0, new object[] { calendars.Length, Address(Slots(20, 0, calendars)) }));
            return data;
        }

        /// <summary>
        /// A 29-byte bookmark: folder flag, next sibling, first child, key, name, position, url,
        /// parent key.
        /// </summary>
        public static byte* Bookmark(bool folder, byte* next, byte* child, string key, string name, int position, string url, string parent)
        {
            // With first set to 1, the seven slots fill bytes 1 to 28, which leaves byte 0 for the
            // folder flag and makes the record 29 bytes. A null next or child pointer is stored as
            // address 0.
            byte* record = Slots(29, 1, new object[] { Address(next), Address(child), key, name, position, url, parent });
            *record = (byte)(folder ? 1 : 0);
            return record;
        }

        public static BookmarksData Bookmarks(params byte*[] topLevel)
        {
            // The top-level records are copied side by side into one array. Their next and child
            // slots still point at the separately allocated nested records.
            byte* array = LowMemory.Alloc((uint)(29 * topLevel.Length));
            for (int i = 0; i < topLevel.Length; i++)
            {
                for (int b = 0; b < 29; b++) array[29 * i + b] = topLevel[i][b];
            }
            BookmarksData data = new BookmarksData();
            data.Parse((Bookmarks*)Slots(8, 0, new object[] { topLevel.Length, Address(array) }));
            return data;
        }

        /// <summary>
        /// A contact with names, one company and the given phone numbers; each other item list
        /// holds one entry.
        /// </summary>
        public static object[] Contact(string first, string last, string company, params string[] numbers)
        {
            object[][] phones = new object[numbers.Length][];
            for (int i = 0; i < numbers.Length; i++) phones[i] = new object[] { "label" + i, "mobile", numbers[i] };
            // The slots total 32: 16 text slots, 9 ints (the ones after the two zeros are list
            // counts, with numbers.Length for phones) and 7 list addresses. That makes 128 bytes,
            // which is the stride Contacts uses.
            return new object[]
            {
                0, 0, first, null, null, null, last, null, null, null, null, "note", company, null, null, "1990-01-02",
                0, 0, 1, numbers.Length, 1, 1, 1, 1, 1,
                Address(Slots(32, 0, new object[] { "home", "home", "1 Main St", "12345", "Springfield", "IL", "USA", "us" })),
                Address(Slots(12, 0, phones)),
                Address(Slots(12, 0, new object[] { "work", "internet", first + "@example.org" })),
                Address(Slots(16, 0, new object[] { "chat", "im", "Jabber", first })),
                Address(Slots(12, 0, new object[] { "home", "url", "http://example.org/" + first })),
                Address(Slots(12, 0, new object[] { "anniversary", "date", "2001-02-03" })),
                Address(Slots(12, 0, new object[] { "sister", "related", "Ann" })),
            };
        }

        public static ContactsData Contacts(params object[][] contacts)
        {
            // The book stores the contacts block's address as a uint, and Parse reads through the
            // stack-held tag during the call.
            Addressbook_tag book = new Addressbook_tag { num = contacts.Length, data = (uint)Slots(128, 0, contacts) };
            ContactsData data = new ContactsData();
            data.Parse(&book);
            return data;
        }

        public static tractInfo* Tracks(params tractInfo[] tracks)
        {
            tractInfo* list = (tractInfo*)LowMemory.Alloc((uint)(sizeof(tractInfo) * tracks.Length));
            for (int i = 0; i < tracks.Length; i++) list[i] = tracks[i];
            return list;
        }

        /// <summary>
        /// The extension goes into m_url, and the remote path is "Media/" plus the name unchanged.
        /// </summary>
        public static tractInfo Track(string name, string extension, int type, long size)
        {
            return new tractInfo { m_name = Text(name), m_url = Text(extension), m_fileType = Text("MPEG"), m_remotePath = Text("Media/" + name), m_nMediaType = type, m_nSize = size };
        }

        /// <summary>
        /// Returns the 32-bit address of a UTF-8 copy of the text in low memory.
        /// </summary>
        public static uint Text(string text)
        {
            return LowMemory.String(text, Encoding.UTF8);
        }

        /// <summary>
        /// The head values come first. Calendar uses this to prepend the 0 slot to each event.
        /// </summary>
        static object[] Concat(this object[] head, object[] tail)
        {
            object[] all = new object[head.Length + tail.Length];
            head.CopyTo(all, 0);
            tail.CopyTo(all, head.Length);
            return all;
        }
    }
}
