using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Threading;
using Xunit;

namespace eltaLix.Tests
{
    [Collection("server")]
    public class DownloadTests
    {
        private class Owner : DispatcherObject
        {
        }

        private readonly ServerFixture fixture;
        private readonly DownloadManager dm = new DownloadManager(new Owner());
        private readonly List<string> completions = new List<string>();
        private readonly List<int> progress = new List<int>();
        private Exception error;

        public DownloadTests(ServerFixture fixture)
        {
            this.fixture = fixture;
            dm.DownloadProgressChanged += percent => progress.Add(percent);
            dm.DownloadFileCompleted += (e, isCancelled) => {
                error = e;
                completions.Add(isCancelled + "/" + dm.IsBusy);
            };
        }

        private Uri Video(string songID)
        {
            return new Uri(fixture.BaseUri, "egVideo/" + songID + ".mp4");
        }

        // Runs this thread's Dispatcher until the wanted completions have arrived.
        private void WaitForCompletions(int count)
        {
            // Mono has no DispatcherTimer: a timer posts the check to the Dispatcher instead.
            DateTime deadline = DateTime.Now.AddSeconds(20);
            DispatcherFrame frame = new DispatcherFrame();
            Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
            using (new Timer(state => dispatcher.BeginInvoke(DispatcherPriority.Normal,
                new Action(() => frame.Continue = completions.Count < count && DateTime.Now < deadline)), null, 0, 20))
            {
                Dispatcher.PushFrame(frame);
            }
        }

        [Fact]
        public void DownloadArrivesWhole()
        {
            dm.DownloadFile(Video("101"), "dl/101.tmp");
            Assert.True(dm.IsBusy);
            WaitForCompletions(1);
            Assert.Equal(new[] { "False/False" }, completions);
            Assert.Null(error);
            Assert.Equal(100, progress[progress.Count - 1]);
            Assert.Equal(File.ReadAllBytes("www/egVideo/101.mp4"), File.ReadAllBytes("dl/101.tmp"));
        }

        [Fact]
        public void MissingFileCompletesWithError()
        {
            dm.DownloadFile(Video("999"), "dl/999.tmp");
            WaitForCompletions(1);
            Assert.Equal(new[] { "False/False" }, completions);
            Assert.NotNull(error);
        }

        [Fact]
        public void CancelledDownloadCompletesCancelledAndLeavesTheNextAlone()
        {
            dm.DownloadFile(Video("101"), "dl/a.tmp");
            dm.DownloadCancel();
            dm.DownloadFile(Video("101"), "dl/b.tmp");
            WaitForCompletions(2);
            // whichever order they arrive in, only the second download's completion ends IsBusy
            Assert.Equal(completions[0].StartsWith("True") ? new[] { "True/True", "False/False" } : new[] { "False/False", "True/False" },
                completions);
        }
    }
}
