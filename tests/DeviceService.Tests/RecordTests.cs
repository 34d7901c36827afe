/*
 * Checks that each record parser turns low-memory native records, built with NativeRecords or
 * written field by field, into managed lists and wrapper properties. Null text slots come back as
 * empty strings, not null. Nested lists are flattened, whether contact sublists, calendar events
 * or bookmark folders. The media, photo and app wrappers report defaults until a record pointer is
 * assigned.
 */
using System.Linq;
using DeviceService;
using Xunit;
using static DeviceService.Tests.NativeRecords;

namespace DeviceService.Tests
{
    public unsafe class RecordTests
    {
        [Fact]
        public void Contacts_ParseWithTheirSevenItemLists()
        {
            ContactsData book = Contacts(Contact("Ann", "Lee", "Acme", "555-1", "555-2"), Contact("Bob", "Ray", "Initech", "555-3"));

            // Contacts keep their input order, one per 128-byte record.
            Assert.Equal(new[] { "Ann", "Bob" }, book.contacts.Select(c => c.firstName));
            Contact ann = book.contacts[0];
            // middleName was a null slot and comes back as "".
            Assert.Equal(("Lee", "Acme", "note", "1990-01-02", ""), (ann.lastName, ann.companyName, ann.notes, ann.birthday, ann.middleName));
            Assert.Equal(new[] { "555-1", "555-2" }, ann.phoneNumbers.Select(p => p.phoneNumber));
            // Labels are generated per phone as "label" plus its index, so the second phone's
            // label is "label1".
            Assert.Equal("label1", ann.phoneNumbers[1].label);
            Assert.Equal(("1 Main St", "us"), (ann.addresses.Single().street, ann.addresses.Single().countryCode));
            Assert.Equal("Ann@example.org", ann.emails.Single().email);
            Assert.Equal(("Jabber", "Ann"), (ann.imS.Single().service, ann.imS.Single().user));
            Assert.Equal("http://example.org/Ann", ann.urls.Single().url);
            Assert.Equal("2001-02-03", ann.dates.Single().date);
            Assert.Equal("Ann", ann.relatedNames.Single().relatename);
            Assert.Equal("555-3", book.contacts[1].phoneNumbers.Single().phoneNumber);
        }

        [Fact]
        public void Notes_ParseEachRecordAtItsOwnOffset()
        {
            NotesData notes = Notes(new object[] { "Shopping", "milk", "2020-01-01", "2020-01-02", "text" }, new object[] { "Ideas", "fly", "2021-01-01", null, "text" }, new object[] { "Todo", "call", null, null, null });

            Assert.Equal(new[] { "Shopping", "Ideas", "Todo" }, notes.notes.Select(n => n.subject));
            // The second note's null modified time is read as "".
            Assert.Equal(("fly", "2021-01-01", "", "text"), (notes.notes[1].content, notes.notes[1].createdTime, notes.notes[1].modifiedTime, notes.notes[1].type));
        }

        [Fact]
        public void Calendars_ParseWithTheirEvents()
        {
            CalendarsData data = Calendars(
                Calendar("Work", 1, new object[] { "09:00", "10:00", "Standup", "Room 1", "daily" }, new object[] { "11:00", "12:00", "Review", "Room 2", null }),
                Calendar("Home", 0, new object[] { "18:00", "19:00", "Dinner", "Kitchen", "pasta" }));

            Assert.Equal(new[] { "Work", "Home" }, data.calendars.Select(c => c.title));
            // eventNum comes from the count slot of the calendar record, here 2 for "Work".
            Assert.Equal((1, 2), (data.calendars[0].readOnly, data.calendars[0].eventNum));
            // Events from all calendars are gathered into one list in calendar order.
            Assert.Equal(new[] { "Standup", "Review", "Dinner" }, data.events.Select(e => e.summary));
            Assert.Equal(("11:00", "12:00", "Room 2", ""), (data.events[1].startDate, data.events[1].endDate, data.events[1].location, data.events[1].description));

            // Parsing another phone's calendars after Clear leaves only their events.
            data.Clear();
            // The new block follows the same 8-byte header then 20-byte calendar layout. The
            // single record is passed as one params entry.
            data.Parse((Calendarks*)Slots(8, 0, new object[] { 1, Address(Slots(20, 0, Calendar("Gym", 0, new object[] { "07:00", "08:00", "Run", "Park", "" }))) }));
            Assert.Equal(new[] { "Run" }, data.events.Select(e => e.summary));
        }

        [Fact]
        public void Bookmarks_ParseFoldersNestedAtAnyDepth()
        {
            byte* deep = Bookmark(false, null, null, "k4", "Deep", 0, "http://deep", "k3");
            byte* inner = Bookmark(true, null, deep, "k3", "Inner", 1, null, "k2");
            byte* news = Bookmark(false, inner, null, "k5", "News", 0, "http://news", "k2");
            BookmarksData data = Bookmarks(Bookmark(false, null, null, "k1", "Home", 0, "http://home", null), Bookmark(true, null, news, "k2", "Folder", 1, null, null));

            // Top-level bookmarks come first, then Folder's child chain: News, then its next
            // sibling Inner, then Inner's child Deep.
            Assert.Equal(new[] { "Home", "Folder", "News", "Inner", "Deep" }, data.bookmarks.Select(b => b.name));
            Bookmark folder = data.bookmarks[1];
            // pKey carries the folder's own key, and the folder's null url is read as "".
            Assert.Equal((true, "k2", 1, ""), (folder.isFolder, folder.pKey, folder.position, folder.url));
            Assert.Equal(("http://deep", "k3"), (data.bookmarks[4].url, data.bookmarks[4].parentKey));
        }

        [Fact]
        public void Books_ParseTheirInlineTexts()
        {
            // Allocates two records of 821 bytes each, indexed as records[0] and records[1].
            iBookInfo* records = (iBookInfo*)LowMemory.Alloc(821 * 2);
            Inline(records[0].bookName, "War/Peace");
            records[0].bookType = 1;
            records[0].bookSize = 1234;
            Inline(records[0].deviceBookName, "War and Peace");
            Inline(records[0].deviceBookAuthor, "Tolstoy");
            Inline(records[0].deviceBookPath, "Books/War.epub");
            records[0].bookExistFlag = 1;
            records[0].timeStamp = 99;
            Inline(records[1].bookName, "Second");

            BooksData books = new BooksData();
            books.Parse(records, 2);
            Book book = books.books[0];
            // The test expects the '/' in the stored name to come back as '3', and bookExistFlag 1
            // to read as true.
            Assert.Equal(("War3Peace", 1, 1234L, "War and Peace", "Tolstoy", true, "Books/War.epub", 99L), (book.bookName, book.bookType, book.bookSize, book.deviceBookName, book.deviceBookAuthor, book.bookExistFlag, book.deviceBookPath, book.timeStamp));
            // The second record sets only its name, and its existence flag is expected to read
            // false.
            Assert.Equal(("Second", false), (books.books[1].bookName, books.books[1].bookExistFlag));
        }

        [Fact]
        public void Media_ParseAsMusicOrVideoAndWrap()
        {
            tractInfo song = Track("a:b", ".mp3", 1, 300);
            song.m_album = Text(" Album ");
            song.m_nSyncID = 7;
            tractInfo* tracks = Tracks(song, Track("clip", ".mp4", 2, 900));
            MusicsData musics = new MusicsData();
            VideosData videos = new VideosData();
            // Both parsers read the same two tracks. Musics keeps only type 1, and videos keeps
            // only type 2.
            musics.Parse(tracks, 2);
            videos.Parse(tracks, 2);

            Music music = musics.musics.Single();
            // The title's ':' is expected to come back as '4', while remotePath keeps it. The
            // album's surrounding spaces are trimmed.
            Assert.Equal(("a4b", "Album", ".mp3", "Media/a:b", 300L, 7L), (music.title, music.album, music.extend, music.remotePath, music.size, music.syncID));
            // TrackListPos is 1 because the video is the second entry of the shared track list.
            Assert.Equal(("clip", 1), (videos.videos.Single().title, videos.videos.Single().TrackListPos));
            MediaInfoWrapper wrapper = new MediaInfoWrapper();
            // With no record assigned, the wrapper reports -1 for type and id and 0 for size.
            Assert.Equal((-1, 0L, -1L), (wrapper.MediaType, wrapper.Size, wrapper.ID));
            // tracks + 1 advances by sizeof(tractInfo) to the video record.
            wrapper.TractInfo = tracks + 1;
            Assert.Equal((2, 900L), (wrapper.MediaType, wrapper.Size));
        }

        [Fact]
        public void PhotosAndApps_ParseAndWrapTheirData()
        {
            // One three-byte buffer serves as both the photo thumbnail and the app icon.
            byte* thumbnail = LowMemory.Alloc(3);
            thumbnail[0] = 1; thumbnail[1] = 2; thumbnail[2] = 3;
            Photos* record = (Photos*)LowMemory.Alloc((uint)sizeof(Photos));
            *record = new Photos { photoId = 5, nAlbumType = 1, albumUUID = Text("roll"), remotePath = Text("Photos/x.jpg"), dateCreated = 100, imageSize = 2048, duration = 1.5, nThumbnailSize = 3, pThumbnailData = (uint)thumbnail };
            AppListInfo_t* app = (AppListInfo_t*)LowMemory.Alloc((uint)sizeof(AppListInfo_t));
            *app = new AppListInfo_t { appSize = 4096, documentSize = 512, iconDataSize = 3, iconData = (uint)thumbnail };

            Photo photo = new Photo(record);
            Assert.Equal(("roll", 5, 100L, 2048L, 1.5, "Photos/x.jpg"), (photo.albumUUID, photo.photoId, photo.dateCreated, photo.imageSize, photo.duration, photo.remotePath));
            PhotoInfoWrapper wrapper = new PhotoInfoWrapper();
            Assert.Null(wrapper.ThumbnailData);
            wrapper.PhotoInfo = record;
            // nAlbumType 1 is expected to map to IPhotoAlbumType.CameraRoll.
            Assert.Equal((5, IPhotoAlbumType.CameraRoll, 2048L), (wrapper.ID, wrapper.PhotoAlbumType, (long)wrapper.ImageSize));
            // ThumbnailData copies nThumbnailSize bytes from the pThumbnailData address.
            Assert.Equal(new byte[] { 1, 2, 3 }, wrapper.ThumbnailData);
            AppInfoWrapper appInfo = new AppInfoWrapper();
            Assert.Null(appInfo.Icon);
            appInfo.AppInfo = app;
            Assert.Equal((4096L, 512L), ((long)appInfo.AppSize, (long)appInfo.DocumentSize));
            Assert.Equal(new byte[] { 1, 2, 3 }, appInfo.Icon);
        }
    }
}
