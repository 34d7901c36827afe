/*
 * Checks that subtracting one phone's data set from another keeps only the items the other phone
 * lacks, for notes, calendars with their events, bookmarks, contacts, music, videos, books and
 * photos. Each case builds two sets that differ in chosen fields, either through the NativeRecords
 * helpers or by writing native records straight into LowMemory. The result shows which fields take
 * part in the match and which are ignored.
 */
using System.Linq;
using DeviceService;
using Xunit;
using static DeviceService.Tests.NativeRecords;

namespace DeviceService.Tests
{
    public unsafe class CompareTests
    {
        [Fact]
        public void PersonalData_SubtractionKeepsWhatTheOtherPhoneLacks()
        {
            NotesData notes = Notes(new object[] { "Shopping", "milk", "d1", "d2", "text" }, new object[] { "Ideas", "fly", "d1", "d2", "text" });
            NotesData otherNotes = Notes(new object[] { "Shopping", "milk", "d1", "d2", "text" }, new object[] { "Ideas", "fly", "d1", "d3", "text" });
            // The two Ideas notes differ only in their fourth value ("d2" against "d3"), and that
            // alone keeps Ideas in the difference.
            Assert.Equal(new[] { "Ideas" }, (notes - otherNotes).notes.Select(n => n.subject));
            // Contains finds the Shopping note in the other set because all five of its values
            // match.
            Assert.True(otherNotes.Contains(notes.notes[0]));

            // Calendars match on title, read-only flag and event count; their events are compared on their own.
            CalendarsData calendars = Calendars(Calendar("Work", 0, new object[] { "9", "10", "Standup", "R1", "" }, new object[] { "11", "12", "Review", "R2", "" }));
            CalendarsData otherCalendars = Calendars(Calendar("Work", 0, new object[] { "9", "10", "Standup", "R1", "" }, new object[] { "11", "12", "Review", "R3", "" }));
            CalendarsData calendarsLeft = calendars.op_Subtraction(otherCalendars);
            // The Work calendars agree on title, flag and event count, so no calendar is left. The
            // Review events differ only in "R2" against "R3", so only Review remains among the
            // events.
            Assert.Empty(calendarsLeft.calendars);
            Assert.Equal(new[] { "Review" }, calendarsLeft.events.Select(e => e.summary));

            // Bookmarks ignore their position.
            BookmarksData bookmarks = Bookmarks(Bookmark(false, null, null, "k1", "Home", 0, "http://home", null), Bookmark(false, null, null, "k2", "News", 1, "http://news", null));
            BookmarksData otherBookmarks = Bookmarks(Bookmark(false, null, null, "k1", "Home", 7, "http://home", null), Bookmark(false, null, null, "k2", "News", 1, "http://news2", null));
            // Home matches although its position is 0 on one side and 7 on the other. News differs
            // in its URL, so only News is left.
            Assert.Equal(new[] { "News" }, bookmarks.op_Subtraction(otherBookmarks).bookmarks.Select(b => b.name));

            // Contacts compare phone numbers by number, in any order and whatever their labels.
            ContactsData contacts = Contacts(Contact("Ann", "Lee", "Acme", "555-1", "555-2"), Contact("Bob", "Ray", "Acme", "555-3"));
            ContactsData otherContacts = Contacts(Contact("Ann", "Lee", "Acme", "555-2", "555-1"), Contact("Bob", "Ray", "Acme", "555-4"));
            // Ann's numbers are swapped but match, while Bob's 555-3 against 555-4 keeps Bob.
            Assert.Equal(new[] { "Bob" }, contacts.op_Subtraction(otherContacts).contacts.Select(c => c.firstName));
            // An empty set minus anything gives an empty set.
            Assert.Empty(new ContactsData().op_Subtraction(otherContacts).contacts);
        }

        [Fact]
        public void Media_SubtractionKeepsWhatTheOtherPhoneLacks()
        {
            // Tracks ignore their remote path and sync id, and compare the size.
            tractInfo moved = Track("song", ".mp3", 1, 300);
            moved.m_remotePath = Text("Music/song.mp3");
            moved.m_nSyncID = 9;
            MusicsData musics = new MusicsData();
            MusicsData otherMusics = new MusicsData();
            // The second argument to Parse is the record count.
            musics.Parse(Tracks(Track("song", ".mp3", 1, 300), Track("tune", ".mp3", 1, 10)), 2);
            otherMusics.Parse(Tracks(moved, Track("tune", ".mp3", 1, 11)), 2);
            // Song matches moved despite the new path and sync id. Tune differs in size, 10
            // against 11, so only tune is left.
            Assert.Equal(new[] { "tune" }, musics.op_Subtraction(otherMusics).musics.Select(m => m.title));
            VideosData videos = new VideosData();
            VideosData otherVideos = new VideosData();
            videos.Parse(Tracks(Track("clip", ".mp4", 2, 900), Track("film", ".mov", 2, 800)), 2);
            otherVideos.Parse(Tracks(Track("clip", ".m4v", 2, 900)), 1);
            // The two clips differ only in extension (.mp4 against .m4v), which is enough to keep
            // clip. Film has no counterpart at all.
            Assert.Equal(new[] { "clip", "film" }, videos.op_Subtraction(otherVideos).videos.Select(v => v.title));

            // Books ignore their size.
            iBookInfo* records = (iBookInfo*)LowMemory.Alloc(821 * 4);
            string[] names = { "A", "B", "A", "B" };
            for (int i = 0; i < 4; i++)
            {
                Inline(records[i].bookName, names[i]);
                // Each size is its index, so every pair of sizes differs and the match can only
                // hold if size is ignored.
                records[i].bookSize = i;
                // Only record 3, the other phone's B, gets a different author.
                Inline(records[i].deviceBookAuthor, i == 3 ? "Other" : "Author");
            }
            BooksData books = new BooksData();
            BooksData otherBooks = new BooksData();
            books.Parse(records, 2);
            // records + 2 advances by two whole records, 1642 bytes, to the other phone's pair.
            otherBooks.Parse(records + 2, 2);
            // A matches despite its sizes 0 and 2; B differs in author, so only B is left.
            Assert.Equal(new[] { "B" }, books.op_Subtraction(otherBooks).books.Select(b => b.bookName));

            // Photos ignore their album type.
            Photos* photoRecords = (Photos*)LowMemory.Alloc((uint)sizeof(Photos) * 3);
            photoRecords[0] = new Photos { photoId = 1, imageSize = 10, nAlbumType = 1 };
            photoRecords[1] = new Photos { photoId = 2, imageSize = 20 };
            // This record equals record 0 except for nAlbumType, 2 instead of 1.
            photoRecords[2] = new Photos { photoId = 1, imageSize = 10, nAlbumType = 2 };
            PhotosData photos = new PhotosData();
            PhotosData otherPhotos = new PhotosData();
            photos.Add(new Photo(photoRecords));
            photos.Add(new Photo(photoRecords + 1));
            otherPhotos.Add(new Photo(photoRecords + 2));
            // Photo 1 is matched across album types, so only photo 2 remains.
            Assert.Equal(new[] { 2 }, (photos - otherPhotos).photos.Select(p => p.photoId));
        }
    }
}
