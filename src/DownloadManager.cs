using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Threading;

namespace eltaLix
{
    public delegate void DPChangedEventHandler(int percent);
    public delegate void DFCompletedEventHandler(Exception e, bool isCancelled);

    /// <summary>
    /// 后台下载文件，进度及完成事件经由所属窗口的 Dispatcher 依次在窗口线程上触发
    /// </summary>
    public class DownloadManager
    {
        private DispatcherObject owner;
        private CancellationTokenSource current;    // 当前的下载，没有则为 null

        public event DPChangedEventHandler DownloadProgressChanged;
        public event DFCompletedEventHandler DownloadFileCompleted;

        public DownloadManager(DispatcherObject owner)
        {
            this.owner = owner;
        }

        public bool IsBusy { get { return current != null; } }

        public void DownloadFile(Uri from, string to)
        {
            CancellationTokenSource download = new CancellationTokenSource();
            current = download;
            new Thread(() => Download(download, from, to)) { IsBackground = true }.Start();
        }

        public void DownloadCancel()
        {
            if (current != null)
            {
                current.Cancel();
            }
        }

        private void Download(CancellationTokenSource download, Uri from, string to)
        {
            Exception error = null;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(to)));
                using (WebResponse response = WebRequest.Create(from).GetResponse())
                using (Stream input = response.GetResponseStream())
                using (FileStream output = File.Create(to))
                {
                    byte[] buffer = new byte[8192];
                    long done = 0;
                    int read, lastPercent = -1;
                    while (!download.IsCancellationRequested && (read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        int percent = response.ContentLength > 0 ? (int)(done * 100 / response.ContentLength) : 0;
                        if (percent != lastPercent)
                        {
                            lastPercent = percent;
                            // 已被新的下载取代时不再报告进度
                            Invoke(() => { if (current == download && DownloadProgressChanged != null) DownloadProgressChanged(percent); });
                        }
                    }
                }
            }
            catch (Exception e)
            {
                error = e;
            }
            Invoke(() => {
                // 取消后迟到的完成不影响新的下载
                if (current == download)
                {
                    current = null;
                }
                if (DownloadFileCompleted != null)
                {
                    DownloadFileCompleted(error, download.IsCancellationRequested);
                }
            });
        }

        // Mono 只实现了 BeginInvoke(DispatcherPriority, Delegate)
        private void Invoke(Action action)
        {
            owner.Dispatcher.BeginInvoke(DispatcherPriority.Normal, action);
        }
    }
}
