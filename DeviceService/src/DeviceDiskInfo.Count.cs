/*
 * Totals the bytes of a device's music, videos, photos, books and apps, each method walking one
 * list fetched fresh from the native layer on every call. Music, video and book lists go through
 * DeviceManager's static Read helpers with this object's own manager pointers. Photo and app lists
 * come back as native arrays that are indexed by pointer arithmetic. An empty list totals 0.
 */
namespace DeviceService
{
    unsafe public partial class DeviceDiskInfo
    {
        public long CountMusicSize()
        {
            long size = 0;
            // ReadMusics parses the whole media list, and only what lands in its musics collection
            // is summed.
            foreach (Music music in DeviceManager.ReadMusics(m_mediaManager).musics)
            {
                size += music.size;
            }
            return size;
        }

        public long CountVideoSize()
        {
            long size = 0;
            foreach (Video video in DeviceManager.ReadVideos(m_mediaManager).videos)
            {
                size += video.size;
            }
            return size;
        }

        public long CountPhotoSize()
        {
            int count;
            Photos* photos = Module1.GetPhotoList(m_photoManager, out count);
            long size = 0;
            for (int i = 0; i < count; i++)
            {
                // photos + i advances by whole Photos records, so each Photo wraps the i-th entry
                // of the array.
                size += new Photo(photos + i).imageSize;
            }
            return size;
        }

        public long CountiBookSize()
        {
            long size = 0;
            foreach (Book book in DeviceManager.ReadBooks(m_iBookManager).books)
            {
                size += book.bookSize;
            }
            return size;
        }

        public long CountAppSize()
        {
            int count;
            AppListInfo_t* apps = Module1.GetAppList(m_AppManager, out count);
            // A single wrapper is reused and repointed at each record in turn, instead of
            // allocating one per app.
            AppInfoWrapper app = new AppInfoWrapper();
            long size = 0;
            for (int i = 0; i < count; i++)
            {
                app.AppInfo = apps + i;
                size += (long)app.AppSize;
            }
            return size;
        }
    }
}
