/*
 * Runs DeviceTransfer between two simulated phones plugged into the shared Phones fixture. Each
 * test uses its own device ids and work folder because the fixture lives for the whole "phones"
 * collection. The tests check which items reach the destination, what the progress events report,
 * and how Stop ends a transfer.
 */
using System.Collections.Generic;
using System.Linq;
using DeviceService;
using Xunit;

namespace DeviceService.Tests
{
    [Collection("phones")]
    public class TransferTests
    {
        readonly Phones phones;

        public TransferTests(Phones phones)
        {
            this.phones = phones;
        }

        [Fact]
        public void Transfer_CopiesTheMediaTheDestinationLacks()
        {
            // Source files are given as path and content pairs. Files a and b hold 4 bytes each,
            // so together they make the 8 bytes of TotalSize.
            DeviceManager source = phones.Bind("FROM1", "Media/a.mp3", "1234", "Media/b.mp3", "5678", "Media/shared.mp3", "both", "Media/clip.mp4", "film", "Books/tale.epub", "once");
            // The destination already has shared.mp3, so only a and b are missing there and
            // reported.
            DeviceManager destination = phones.Bind("TO1", "Media/shared.mp3", "both");
            DeviceTransfer transfer = new DeviceTransfer(source, destination);
            transfer.SetDataFilePath(phones.Folder("transfer1"));
            List<TransferProgressChangedArgs> reports = new List<TransferProgressChangedArgs>();
            transfer.TransferMusicChangedEvent += (sender, arg) => reports.Add(arg);
            transfer.TransferVideoChangedEvent += (sender, arg) => reports.Add(arg);
            transfer.TransferiBookChangedEvent += (sender, arg) => reports.Add(arg);

            Assert.True(transfer.TransferMusic() && transfer.TransferVideo() && transfer.TransferiBook());
            Assert.Equal(new[] { "a", "b", "shared" }, destination.GetAllMusics().musics.Select(m => m.title));
            Assert.Equal("clip", destination.GetAllVideos().videos.Single().title);
            Assert.Equal("tale.epub", destination.GetAlliBooks().books.Single().bookName);
            Assert.Equal(new[] { "a", "b", "clip", "tale.epub" }, reports.Select(r => r.Message));
            // Two music items give progress 0.5 then 1, and the single video and single book each
            // report 1.
            Assert.Equal(new[] { 0.5, 1, 1, 1 }, reports.Select(r => r.Progress));
            // The second report is the second of two music items.
            Assert.Equal((2, 2, 8L), (reports[1].CurrentCount, reports[1].TotalCount, reports[1].TotalSize));
        }

        [Fact]
        public void Transfer_StopsBetweenItems()
        {
            DeviceManager source = phones.Bind("FROM2", "Media/a.mp3", "1", "Media/b.mp3", "2", "Media/c.mp3", "3");
            DeviceManager destination = phones.Bind("TO2");
            DeviceTransfer transfer = new DeviceTransfer(source, destination);
            transfer.SetDataFilePath(phones.Folder("transfer2"));
            // Stop is called from the first progress event, so the transfer ends before b.
            // TransferMusic then returns false.
            transfer.TransferMusicChangedEvent += (sender, arg) => transfer.Stop();

            Assert.False(transfer.TransferMusic());
            Assert.Equal("a", destination.GetAllMusics().musics.Single().title);
        }
    }
}
