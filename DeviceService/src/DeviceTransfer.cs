/*
 * Builds, for each media kind, the list that the source holds beyond the destination. It then
 * hands that list to one generic copy loop, along with delegates for the item's name, its size and
 * a download-then-upload step, plus the event to raise. Both steps share the data folder set by
 * SetDataFilePath, so that call must come before a transfer. A stop flag set by Stop is read
 * before every item.
 */
using System;
using System.Collections.Generic;

namespace DeviceService
{
    /// <summary>
    /// Copies music, videos and books that the destination lacks from the source: each item is
    /// downloaded into the data folder and uploaded onto the destination. Notes, photos,
    /// bookmarks, contacts and schedules travel through backup and restore instead, so their
    /// events are not raised here.
    /// </summary>
    unsafe public class DeviceTransfer
    {
        DeviceManager m_source;
        DeviceManager m_destination;
        string m_backupFilePath = "";
        string m_dataFilePath = "";
        /// <summary>
        /// Copy reads this before each item and nothing here clears it, so after Stop every later
        /// transfer on this instance ends false at its first item; an empty list still returns
        /// true.
        /// </summary>
        bool m_stop = false;

        public event EventHandler<TransferProgressChangedArgs> TransferMusicChangedEvent;
        public event EventHandler<TransferProgressChangedArgs> TransferNotesChangedEvent;
        public event EventHandler<TransferProgressChangedArgs> TransferPhotoChangedEvent;
        public event EventHandler<TransferProgressChangedArgs> TransferSafariBookMarkChangedEvent;
        public event EventHandler<TransferProgressChangedArgs> TransferContactsChangedEvent;
        public event EventHandler<TransferProgressChangedArgs> TransferiBookChangedEvent;
        public event EventHandler<TransferProgressChangedArgs> TransferScheduleChangedEvent;
        public event EventHandler<TransferProgressChangedArgs> TransferVideoChangedEvent;

        public DeviceTransfer(DeviceManager source, DeviceManager destination)
        {
            this.m_source = source;
            this.m_destination = destination;
        }

        public void SetBackupFilePath(string path)
        {
            this.m_backupFilePath = path;
        }

        public void SetDataFilePath(string path)
        {
            this.m_dataFilePath = path;
        }

        public bool TransferMusic()
        {
            List<Music> musics = m_source.GetAllMusics().op_Subtraction(m_destination.GetAllMusics()).musics;
            // The && makes the upload run only when the download returned 1; between the two steps
            // the item sits in the data folder.
            return Copy(musics, m => m.title, m => m.size, m => m_source.DownloadMusic(m.data, m_dataFilePath) == 1 && m_destination.UploadMedias(m.data, m_dataFilePath) == 1, TransferMusicChangedEvent);
        }

        public bool TransferVideo()
        {
            List<Video> videos = m_source.GetAllVideos().op_Subtraction(m_destination.GetAllVideos()).videos;
            return Copy(videos, v => v.title, v => v.size, v => m_source.DownloadVideo(v.data, m_dataFilePath) == 1 && m_destination.UploadMedias(v.data, m_dataFilePath) == 1, TransferVideoChangedEvent);
        }

        public bool TransferiBook()
        {
            List<Book> books = m_source.GetAlliBooks().op_Subtraction(m_destination.GetAlliBooks()).books;
            // Books pass the whole record to download and upload rather than a data field.
            return Copy(books, b => b.bookName, b => b.bookSize, b => m_source.DownloadiBook(b, m_dataFilePath) == 1 && m_destination.UploadiBook(b, m_dataFilePath) == 1, TransferiBookChangedEvent);
        }

        /// <summary>
        /// Ends the running transfer before its next item; a stopped transfer returns false.
        /// </summary>
        public void Stop()
        {
            this.m_stop = true;
        }

        /// <summary>
        /// Copies the items one by one, reporting after each; false when one fails or on a stop.
        /// </summary>
        private bool Copy<T>(List<T> items, Func<T, string> name, Func<T, long> size, Func<T, bool> copy, EventHandler<TransferProgressChangedArgs> changed)
        {
            // Sizes are summed before any copy so the progress denominator stays fixed for the
            // whole run.
            long totalSize = 0;
            long currentSize = 0;
            foreach (T item in items)
            {
                totalSize += size(item);
            }
            for (int i = 0; i < items.Count; i++)
            {
                // The stop flag is checked before copying, so a stop during an item lets that item
                // finish and ends the run at the next one.
                if (m_stop || !copy(items[i]))
                {
                    Logger.GetInstance().logMessage(string.Format("Transfer ended at {0}, stopped:{1}", name(items[i]), m_stop));
                    return false;
                }
                currentSize += size(items[i]);
                TransferProgressChangedArgs arg = new TransferProgressChangedArgs();
                arg.CurrentCount = i + 1;
                arg.TotalCount = items.Count;
                arg.CurrentSize = currentSize;
                arg.TotalSize = totalSize;
                // Progress is a fraction from 0 to 1 by size: items of 30 and 70 give 0.3 then
                // 1.0; when every size is 0 it falls back to count, so two such items give 0.5
                // then 1.0.
                arg.Progress = totalSize > 0 ? (double)currentSize / totalSize : (double)(i + 1) / items.Count;
                arg.Message = name(items[i]);
                // With no subscriber nothing is reported, but the copy still runs.
                changed?.Invoke(this, arg);
            }
            return true;
        }
    }
}
