/*
 * Fills thirteen class lists with media items, then plays the chosen song's video with a subtitle
 * overlay, fetching the .mp4 and .srt from the media server when they are not on disk. A selection
 * comes from a click, from the saved last class and song on load, or from the end of playback, and
 * always passes through MediaListItem_MouseLeftButtonUp. That method stores the choice in config,
 * resets the player, and either opens the local file or starts dmMp4 writing to a .tmp file that
 * is renamed to .mp4 when it completes. curItem is the shared state: the subtitle, failure and
 * download callbacks act on it. Items get names "medialistitem" plus a running count, so sequence
 * and random modes can look up other items by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.ComponentModel;
using System.Diagnostics;
using eltaLix.SongInfoService;

namespace eltaLix {
    public partial class MainWindow : Window {
        // 播放模式
        private enum PlayMode {
            sequence,   // 连续播放
            random,     // 随机播放
            loop        // 单曲循环
        }
        /// <summary>
        /// Starts as loop; only the three mode radio handlers below change it.
        /// </summary>
        private PlayMode playMode = PlayMode.loop;

        // 用于控制Slider.Thumb动画
        private static bool isVCDone = true;
        /// <summary>
        /// Chooses which of the two thumb images the next swap shows; each swap flips it.
        /// </summary>
        private bool bThumbImg = true;

        private DispatcherTimer mediatimer;     // 媒体播放进度计时器
        private Subtitle mediaSub;              // 媒体播放字幕处理
        private MediaListItem curItem;          // 当前选中的音频及视频项
        /// <summary>
        /// Also the suffix for the next registered item name, so names run from medialistitem0 to
        /// miCount-1 across all classes, in fill order.
        /// </summary>
        private int miCount;                    // 音频视频总段数
        private DownloadManager dmMp4;          // 视频下载管理器
        private Config config;                  // 播放器配置管理

        public MainWindow() {
            InitializeComponent();

            // Without the service the window still opens; FillMediaList then shows each list's error.
            try {
                SongInfoService.AppSoapClient songInfoProxy = new SongInfoService.AppSoapClient();
                // Passes MacInfo.GetMacAddress() to the service's SetUse call; any return value is
                // ignored.
                songInfoProxy.SetUse(MacInfo.GetMacAddress());
            } catch { }
        }

        /// <summary>
        /// Order matters: the lists must be filled before the saved panel is searched, and dmMp4
        /// and config must exist before the item handler runs, because it may start a download and
        /// always writes to config.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) {
            // 填充音频资料列表
            FillMediaList();
            // 初始化下载器
            this.dmMp4 = new DownloadManager(this);
            this.dmMp4.DownloadProgressChanged += new DPChangedEventHandler(dmMp4_DownloadProgressChanged);
            this.dmMp4.DownloadFileCompleted += new DFCompletedEventHandler(dmMp4_DownloadFileCompleted);
            // 初始化配置
            this.config = new Config();
            // LastClass is the class number inside the panel name, e.g. "3" looks up
            // medialist3_panel.
            if (!string.IsNullOrEmpty(this.config.LastClass) && !string.IsNullOrEmpty(this.config.LastSongID)) {
                StackPanel mediaListItems = this.FindName("medialist" + this.config.LastClass + "_panel") as StackPanel;
                foreach (MediaListItem mli in mediaListItems.Children) {
                    if (mli.SongID == this.config.LastSongID) {
                        // The list is raised and scrolled first, then the click handler is called
                        // directly with null event args. If the same SongID occurs again later in
                        // the loop, the handler returns early because that song is already
                        // current.
                        this.ShowMediaListItem(mli);
                        MediaListItem_MouseLeftButtonUp(mli, null);
                    }
                }
            }
        }

        # region Header: 窗体拖动/关闭/最小化

        // 窗体拖动
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            try {
                // DragMove throws when the left button is not pressed, and that exception is
                // swallowed.
                this.DragMove();
            } catch { }
        }

        // 关闭按钮
        private void closebtn_Click(object sender, RoutedEventArgs e) {
            // Raises Window_Closing, where the confirm dialog decides whether the window really
            // closes.
            this.Close();
        }

        private void Window_Closing(object sender, CancelEventArgs e) {
            Confirm cfm = new Confirm();
            cfm.Owner = this;
            cfm.ShowInTaskbar = false;
            // ShowDialog returns bool?, so only an explicit false cancels; a null result falls
            // through to shutdown.
            if (cfm.ShowDialog() == false) {
                e.Cancel = true;
            } else {
                e.Cancel = false;
                // Shutdown ends the whole application, not just this window.
                Application.Current.Shutdown(); // 结束应用程序
            }
        }

        // 最小化按钮
        private void minbtn_Click(object sender, RoutedEventArgs e) {
            this.WindowState = WindowState.Minimized;
        }

        # endregion

        # region MediaPlayer:媒体播放器

        /// <summary>
        /// Returns the player to idle before a new source or after an end or failure. It stops the
        /// timer so ticks no longer read the old media, closes the player unless it is already
        /// closed, and disables the controls until mediaplayer_MediaOpened turns them back on.
        /// </summary>
        private void InitMediaPlayer() {
            if (mediatimer != null) {
                mediatimer.Stop();
            }
            if (this.mediaplayer.MediaPlayState != PlayState.close) {
                this.mediaplayer.CloseEx();
            }
            pausebtn.Visibility = Visibility.Hidden;
            playbtn.Visibility = Visibility.Visible;
            playbtn.IsEnabled = false;
            mediaslider.Value = 0;
            mediaslider.IsEnabled = false;
            prevsub.IsEnabled=false;
            nextsub.IsEnabled = false;
            // Clears the subtitle text, because the timer that would overwrite it has just been
            // stopped.
            this.SetSubEng("");
            this.SetSubChn("");
        }

        /// <summary>
        /// Does nothing when the file is missing; the slider, timer and enabled buttons only come
        /// from mediaplayer_MediaOpened.
        /// </summary>
        private void MediaOpen(string mp4Path) {
            if (File.Exists(mp4Path)) {
                this.mediaplayer.Source = new Uri(mp4Path);
                this.mediaplayer.PlayEx();
            }
        }

        private void mediaplayer_MediaOpened(object sender, RoutedEventArgs e) {
            this.mediaplayer.Visibility = Visibility.Visible;
            playbtn.IsEnabled = true;
            mediaslider.IsEnabled = true;
            mediaslider.Maximum = this.mediaplayer.NaturalDuration.TimeSpan.TotalSeconds;
            // Uses whole total minutes rather than the minutes component, so 125 s shows "02:05"
            // and 3700 s shows "61:40".
            mediadurationnum.Content = ((int)this.mediaplayer.NaturalDuration.TimeSpan.TotalMinutes).ToString("D2") + ":"
                + this.mediaplayer.NaturalDuration.TimeSpan.Seconds.ToString("D2");
            // Each open creates a new timer; InitMediaPlayer stops the previous one first. A 100
            // ms interval gives ten updates per second.
            mediatimer = new DispatcherTimer();
            mediatimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            mediatimer.Tick += new EventHandler(mediatimer_Tick);
            mediatimer.Start();
        }

        /// <summary>
        /// Keeps the play/pause buttons, slider, position label and both subtitle lines in step
        /// with the player. Setting the slider value also fires mediaslider_ValueChanged.
        /// </summary>
        private void mediatimer_Tick(object sender, EventArgs e) {
            this.PlayOrPauseBtnState();
            mediaslider.Value = this.mediaplayer.Position.TotalSeconds;
            mediapositionnum.Content = ((int)this.mediaplayer.Position.TotalMinutes).ToString("D2") + ":"
                + this.mediaplayer.Position.Seconds.ToString("D2");
            if(mediaSub!=null&&mediaplayer.MediaPlayState!=PlayState.close){
                // The position is truncated to whole milliseconds to match the subtitle lookups.
                int position=(int)mediaplayer.Position.TotalMilliseconds;
                SubElem subelem=mediaSub.GetCurSubByPos(position);
                this.SetSubEng(subelem.senEng);
                this.SetSubChn(subelem.senChn); 
                // The previous and next buttons are enabled only when a subtitle exists on that
                // side of the current position.
                prevsub.IsEnabled = mediaSub.IsExistPrevSub(position);
                nextsub.IsEnabled = mediaSub.IsExistNextSub(position);                                    
            }
        }

        private void mediaplayer_MediaEnded(object sender, RoutedEventArgs e) {
            // Reset first, so the mode branches always start from a closed player with its
            // controls disabled.
            this.InitMediaPlayer();

            switch (this.playMode) {
                case PlayMode.sequence:
                    if (this.curItem != null) {
                        // "medialistitem" is 13 characters, so Substring(13) is the item's number,
                        // e.g. "medialistitem7" gives 7 and index 8 is tried next.
                        int index = int.Parse(curItem.Name.Substring(13)) + 1;
                        MediaListItem mli = this.FindName("medialistitem" + index) as MediaListItem;
                        // Skips unregistered numbers below miCount and items with the current
                        // SongID, such as the same song listed in another class. If items 8 and 9
                        // share the current SongID, the search lands on 10. Past the last item,
                        // mli stays null and nothing plays.
                        while ((mli == null && index < this.miCount) || (mli != null && mli.SongID == this.curItem.SongID)) {
                            index++;
                            mli = this.FindName("medialistitem" + index) as MediaListItem;
                        }
                        if (mli != null) {
                            this.ShowMediaListItem(mli);
                            this.MediaListItem_MouseLeftButtonUp(mli, null);
                        }
                    }
                    break;
                case PlayMode.random:
                    if (this.curItem != null) {
                        Random r = new Random();
                        // The registered names run from 0 to miCount-1. One of the existing items
                        // with a different SongID is picked at random; if none is listed, nothing
                        // plays, as at the end of the sequence.
                        List<MediaListItem> others = new List<MediaListItem>();
                        for (int i = 0; i < this.miCount; i++) {
                            MediaListItem other = this.FindName("medialistitem" + i) as MediaListItem;
                            if (other != null && other.SongID != this.curItem.SongID) {
                                others.Add(other);
                            }
                        }
                        if (others.Count == 0) {
                            break;
                        }
                        // Next(others.Count) returns 0 to Count-1, so every other item is equally
                        // likely.
                        MediaListItem mli = others[r.Next(others.Count)];
                        this.ShowMediaListItem(mli);
                        this.MediaListItem_MouseLeftButtonUp(mli, null);
                    }
                    break;
                case PlayMode.loop:
                    // Restarts the current Source; curItem and the loaded subtitle stay as they
                    // are.
                    this.mediaplayer.StopEx();
                    this.mediaplayer.PlayEx();
                    break;
            }
        }

        /// <summary>
        /// Walks up the visual tree to the first ScrollViewer, raises that list's grid, then
        /// scrolls only if the item's bottom edge is below the visible area. For example, Y 400
        /// with height 50 against offset 0 and viewport 300 gives 450 &gt; 300, so it scrolls to
        /// 400 and the item sits at the top. Items above the viewport do not cause a scroll.
        /// </summary>
        private void ShowMediaListItem(MediaListItem mli) {
            DependencyObject obj = VisualTreeHelper.GetParent(mli);
            while (obj != null) {
                if (obj is ScrollViewer) {
                    ScrollViewer sv = (ScrollViewer)obj;
                    this.ShowMediaList(sv.Parent);
                    Vector v = VisualTreeHelper.GetOffset(mli);
                    if (v.Y + mli.ActualHeight > sv.ContentVerticalOffset + sv.ActualHeight) {
                        sv.ScrollToVerticalOffset(v.Y);
                    }
                    break;
                }
                obj = VisualTreeHelper.GetParent(obj);
            }
        }

        private void mediaplayer_MediaFailed(object sender, ExceptionRoutedEventArgs e) {
            // The path is read before InitMediaPlayer closes the player.
            string mp4Path = mediaplayer.Source.LocalPath;
            this.InitMediaPlayer();
            // The file is deleted so the next selection of this song downloads it again.
            File.Delete(mp4Path);
            if (MessageBox.Show(e.ErrorException+ "\n\n重新下载儿歌？", "播放错误", MessageBoxButton.OKCancel) == MessageBoxResult.OK) {
                // Acts only if the failed file belongs to the current song. curItem is cleared
                // first so the handler does not return early on a matching SongID; with the file
                // gone, it starts a new download.
                if (this.curItem != null && this.curItem.SongID == Path.GetFileNameWithoutExtension(mp4Path)) {
                    this.curItem.IsDownloaded = false;
                    MediaListItem mli = this.curItem;
                    this.curItem = null;
                    this.ShowMediaListItem(mli);
                    this.MediaListItem_MouseLeftButtonUp(mli, null);
                }
            } else {
                // Cancel deselects the song and leaves nothing current.
                if (this.curItem != null && this.curItem.SongID == Path.GetFileNameWithoutExtension(mp4Path)) {
                    this.curItem.IsDownloaded = false;
                    this.curItem.IsSelected = false;
                    this.curItem = null;
                }
            }
        }

        /// <summary>
        /// Stops the timer so its ticks do not overwrite the value being dragged, and pauses the
        /// player while seeking.
        /// </summary>
        private void mediaslider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            if (this.mediaplayer.MediaPlayState != PlayState.close) {
                mediatimer.Stop();
                this.mediaplayer.PauseEx();
                mediatip.Visibility = Visibility.Visible;
                this.PlayOrPauseBtnState();
            }
        }

        private void mediaslider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            if (this.mediaplayer.MediaPlayState != PlayState.close) {
                mediatip.Visibility = Visibility.Hidden;
                // Seeks in whole seconds, so a slider value of 83.7 seeks to 83 s. The timer
                // resumes after playback starts again.
                this.mediaplayer.Position = new TimeSpan(0, 0, (int)mediaslider.Value);
                this.mediaplayer.PlayEx();
                mediatimer.Start();
            }
        }

        private void mediaslider_MouseMove(object sender, System.Windows.Input.MouseEventArgs e) {
            if (e.LeftButton == MouseButtonState.Pressed) {
                // The thumb position is scaled to the slider's width (613 px) and shifted left by 80
                // to centre the tip over it, e.g. halfway gives 226.5.
                mediatip.Margin = new Thickness((mediaslider.Value / mediaslider.Maximum) * mediaslider.Width - 80, 0, 0, 0);
                // Seeks live while dragging. The label is updated here because the timer is
                // stopped.
                this.mediaplayer.Position = new TimeSpan(0, 0, (int)mediaslider.Value);
                mediapositionnum.Content = ((int)this.mediaplayer.Position.TotalMinutes).ToString("D2") + ":"
                + this.mediaplayer.Position.Seconds.ToString("D2");
            }
        }

        private void playbtn_Click(object sender, RoutedEventArgs e) {
            this.mediaplayer.PlayEx();
        }

        private void pausebtn_Click(object sender, RoutedEventArgs e) {
            this.mediaplayer.PauseEx();
        }

        /// <summary>
        /// Play shows for every state except play, including paused, stopped and closed.
        /// </summary>
        private void PlayOrPauseBtnState() {
            if (this.mediaplayer.MediaPlayState == PlayState.play) {
                pausebtn.Visibility = Visibility.Visible;
                playbtn.Visibility = Visibility.Hidden;
            } else {
                playbtn.Visibility = Visibility.Visible;
                pausebtn.Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Swaps the thumb image at most once per 500 ms. A background thread re-arms isVCDone, so
        /// the 100 ms ticks during playback alternate the two images about twice a second.
        /// </summary>
        private void mediaslider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e) {
            if (isVCDone) {
                isVCDone = false;
                // Both templates must already be applied for these FindName calls to find the
                // thumb and its image.
                Thumb thumb = mediaslider.Template.FindName("mediathumb", mediaslider) as Thumb;
                Image thumbImg = thumb.Template.FindName("mediathumb_img", thumb) as Image;
                if (bThumbImg) {
                    thumbImg.Source = new BitmapImage(new Uri("/eltaLix;component/Resources/Images/mediaslider_thumb.png", UriKind.RelativeOrAbsolute));
                    bThumbImg = false;
                } else {
                    thumbImg.Source = new BitmapImage(new Uri("/eltaLix;component/Resources/Images/mediaslider_thumb2.png", UriKind.RelativeOrAbsolute));
                    bThumbImg = true;
                }
                // Each swap starts a new thread that only sleeps and then resets the static flag.
                Thread thread = new Thread(new ThreadStart(MainWindow.SleepProcess));
                thread.Start();
            }
        }

        private static void SleepProcess() {
            Thread.Sleep(500);
            isVCDone = true;
        }

        private void Volume_MouseEnter(object sender, MouseEventArgs e) {
            // The volume slider is offered only when the sound is not muted.
            if (volumebtn.IsChecked == false) {
                volumeslider.Visibility = Visibility.Visible;
            }
        }

        private void Volume_MouseLeave(object sender, MouseEventArgs e) {
            volumeslider.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Checked means muted. Unchecking unmutes and shows the slider again because the pointer
        /// is still over it.
        /// </summary>
        private void volumebtn_Checked(object sender, RoutedEventArgs e) {
            volumeslider.Visibility = Visibility.Hidden;
            mediaplayer.IsMuted = true;
        }

        private void volumebtn_Unchecked(object sender, RoutedEventArgs e) {
            volumeslider.Visibility = Visibility.Visible;
            mediaplayer.IsMuted = false;
        }

        /// <summary>
        /// Space toggles play and pause; Left and Right jump to the previous or next subtitle.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e) {
            switch (e.Key) {
                case Key.Space:
                    if (this.mediaplayer.MediaPlayState == PlayState.play) {
                        pausebtn_Click(this, new RoutedEventArgs());
                    } else {
                        playbtn_Click(this, new RoutedEventArgs());
                    }
                    break;
                case Key.Left:
                    this.prevsub_Click(this, new RoutedEventArgs());
                    break;
                case Key.Right:
                    this.nextsub_Click(this, new RoutedEventArgs());
                    break;
                case Key.Up:
                    break;
            }
        }

        /// <summary>
        /// Any read or parse failure leaves mediaSub null. That turns off subtitle updates in the
        /// timer and makes the prev/next handlers do nothing.
        /// </summary>
        private void LoadMediaSub(string srtPath) {
            try {
                mediaSub = new Subtitle(srtPath);
            } catch {
                mediaSub = null;
            }
        }

        /// <summary>
        /// Seeks to the start of the previous subtitle only when the returned element is valid.
        /// startPos is in milliseconds. The text is shown either way.
        /// </summary>
        private void prevsub_Click(object sender, RoutedEventArgs e) {
            if (mediaSub != null) {
                SubElem elem = mediaSub.GetPrevSubByPos((int)this.mediaplayer.Position.TotalMilliseconds);
                if (elem.IsValid()) {
                    this.mediaplayer.Position = new TimeSpan(0, 0, 0, 0, elem.startPos);
                }
                this.SetSubEng(elem.senEng);
                this.SetSubChn(elem.senChn);
                
            }
        }

        private void nextsub_Click(object sender, RoutedEventArgs e) {
            if (mediaSub != null) {
                SubElem elem = mediaSub.GetNextSubByPos((int)this.mediaplayer.Position.TotalMilliseconds);
                if (elem.IsValid()) {
                    this.mediaplayer.Position = new TimeSpan(0, 0, 0, 0, elem.startPos);
                }
                this.SetSubEng(elem.senEng);
                this.SetSubChn(elem.senChn);
            }
        }

        /// <summary>
        /// The toggle has already switched when Click fires, so the handler reads the new state.
        /// Collapsed removes the line from layout, unlike Hidden.
        /// </summary>
        private void subengbtn_Click(object sender, RoutedEventArgs e) {
            if (subengbtn.IsChecked == false) {
                mediasub_eng.Visibility = Visibility.Collapsed;
                subengbtn.IsChecked = false;
                subengbtn.ToolTip = "英文字幕：隐藏";
            } else {
                mediasub_eng.Visibility = Visibility.Visible;
                subengbtn.IsChecked = true;
                subengbtn.ToolTip = "英文字幕：显示";
            }
        }

        private void subchnbtn_Click(object sender, RoutedEventArgs e) {
            if (subchnbtn.IsChecked == false) {
                mediasub_chn.Visibility = Visibility.Collapsed;
                subchnbtn.IsChecked = false;
                subchnbtn.ToolTip = "中文字幕：隐藏";
            } else {
                mediasub_chn.Visibility = Visibility.Visible;
                subchnbtn.IsChecked = true;
                subchnbtn.ToolTip = "中文字幕：显示";
            }
        }

        /// <summary>
        /// The foreground and shadow text blocks always receive the same text; null becomes "".
        /// </summary>
        private void SetSubEng(string subEng) {
            if (string.IsNullOrEmpty(subEng)) {
                mediasub_eng_fore.Text = "";
                mediasub_eng_shadow.Text = "";
            } else {
                mediasub_eng_fore.Text = subEng;
                mediasub_eng_shadow.Text = subEng;
            }
        }

        private void SetSubChn(string subChn) {
            if (string.IsNullOrEmpty(subChn)) {
                mediasub_chn_fore.Text = "";
                mediasub_chn_shadow.Text = "";
            } else {
                mediasub_chn_fore.Text = subChn;
                mediasub_chn_shadow.Text = subChn;
            }
        }
        #endregion

        # region MediaList:音频及视频列表

        private void mediaclassbtn_Click(object sender, RoutedEventArgs e) {
            // The clicked class button's parent Grid is the list to bring to the front.
            this.ShowMediaList((sender as Button).Parent as Grid);
        }

        /// <summary>
        /// Puts every sibling Grid at Z 0 and the target at 1, so exactly one class list is on top.
        /// The argument must be a Grid whose parent is a Grid.
        /// </summary>
        private void ShowMediaList(object objMediaList) {
            Grid gridMediaList = objMediaList as Grid;

            UIElementCollection gridItems = (gridMediaList.Parent as Grid).Children;
            foreach (UIElement ele in gridItems) {
                if (ele is Grid) {
                    Panel.SetZIndex(ele, 0);
                }
            }

            Panel.SetZIndex(gridMediaList, 1);
        }

        private void FillMediaList() {
            try {
                MediaInfoHelper helper = new MediaInfoHelper();
                // Covers classes 1 to 13; each class fills the StackPanel named
                // medialist{i}_panel.
                for (int i = 1; i < 14; i++) {
                    try {
                        List<MediaInfo> miList = helper.GetMIListByClass(i);
                        StackPanel sp = this.FindName("medialist" + i + "_panel") as StackPanel;
                        foreach (MediaInfo mi in miList) {
                            // The per-item try skips an item that fails without abandoning the
                            // rest of the class.
                            try {
                                MediaListItem mli = new MediaListItem(mi);
                                // 注册及绑定方法
                                mli.Name = "medialistitem" + this.miCount;
                                this.RegisterName(mli.Name, mli);
                                mli.MouseLeftButtonUp += new MouseButtonEventHandler(MediaListItem_MouseLeftButtonUp);
                                mli.LoadMediaImg();
                                // 检测视频是否已经下载
                                if (File.Exists(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Media\\" + mli.SongID + ".mp4")) {
                                    mli.IsDownloaded = true;
                                }
                                sp.Children.Add(mli);
                                this.miCount++;
                            } catch { }
                        }
                        // The class's error grid is hidden only when the list fetch and panel
                        // lookup succeed. Otherwise the class try catches the exception and the
                        // error grid stays visible.
                        Grid grid = this.FindName("mlerror" + i) as Grid;
                        grid.Visibility = Visibility.Hidden;
                    } catch { }
                }
            } catch { }
        }

        /// <summary>
        /// Runs both as the click handler and as a direct call with null event args. Selecting the
        /// song that is already current, even from another class, does nothing. Otherwise the
        /// previous item is deselected and its unfinished download is cancelled.
        /// </summary>
        private void MediaListItem_MouseLeftButtonUp(object sender, MouseButtonEventArgs e) {
            MediaListItem mli = sender as MediaListItem;
            if (this.curItem != null && this.curItem.SongID == mli.SongID) {
                return;
            } else {
                if (this.curItem != null) {
                    this.curItem.IsSelected = false;
                    if (this.dmMp4.IsBusy) {
                        this.dmMp4.DownloadCancel();
                    }
                }
                this.curItem = mli;
                this.curItem.IsSelected = true;
            }

            string name = (VisualTreeHelper.GetParent(this.curItem) as StackPanel).Name;
            // "medialist" is 9 characters and "_panel" is 6, so Length - 15 keeps the class
            // number; "medialist12_panel" (17 characters) gives Substring(9, 2), which is "12".
            string curClass = name.Substring(9, name.Length - 15);
            this.config.SetLastClassAndSongID(curClass, this.curItem.SongID);

            string baseMedia = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Media\\" + this.curItem.SongID;
            mediatitle_fore.Text = curItem.MediaName;
            mediatitle_shadow.Text = curItem.MediaName;

            string srtPath = baseMedia + ".srt";
            if (File.Exists(srtPath)) {
                this.LoadMediaSub(srtPath);
            } else {
                // The subtitle is fetched in the background; until it arrives no subtitle shows.
                mediaSub = null;
                // Makes sure the Media folder exists before WebClient writes into it.
                Directory.CreateDirectory(Path.GetDirectoryName(srtPath));
                WebClient wcSrt = new WebClient();
                wcSrt.DownloadFileCompleted += new AsyncCompletedEventHandler(wcSrt_DownloadFileCompleted);
                // srtPath is passed as the user token so the completion handler can tell which
                // song the file belongs to.
                wcSrt.DownloadFileAsync(
                new Uri("http://media.example/egVideo/" + this.curItem.SongID + ".srt"),
                   srtPath, srtPath
                );
            }

            string mp4Path = baseMedia + ".mp4";
            // The player is reset before the new source is chosen, whether it is opened locally or
            // downloaded.
            this.InitMediaPlayer();
            if (File.Exists(mp4Path)) {
                this.MediaOpen(mp4Path);
            } else {
                string tmpPath = baseMedia + ".tmp";
                Uri from = new Uri(@"http://media.example/egVideo/" + this.curItem.SongID + ".mp4");
                // Downloading to .tmp keeps a partial file from passing the .mp4 existence checks;
                // dmMp4_DownloadFileCompleted renames it.
                this.dmMp4.DownloadFile(from, tmpPath);
                // Showing the progress panel hides the player and the error panel through
                // dlprogress_IsVisibleChanged.
                dlprogress.Visibility = Visibility.Visible;                                
            }
        }

        private void wcSrt_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e) {
            // The path comes with the download; a subtitle for a song no longer selected is kept
            // on disk but not loaded.
            string srtPath = (string)e.UserState;
            // A null curItem also returns, since no song is current to load the subtitle into.
            if (this.curItem == null || this.curItem.SongID != Path.GetFileNameWithoutExtension(srtPath)) {
                return;
            }
            if (e.Error == null && File.Exists(srtPath)) {
                this.LoadMediaSub(srtPath);
            } else {
                mediaSub = null;
            }
        }

        /// <summary>
        /// Cancellation, which happens when the user switches songs, is ignored. Otherwise the .tmp
        /// path is rebuilt from curItem, which is still the downloaded song because switching
        /// cancels first.
        /// </summary>
        private void dmMp4_DownloadFileCompleted(Exception e,bool isCancelled) {
            if (isCancelled == false) {
                string tmpPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Media\\" +
                        this.curItem.SongID + ".tmp";
                if (e==null && File.Exists(tmpPath)) {
                    this.curItem.IsDownloaded = true;
                    string mp4Path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Media\\" +
                        this.curItem.SongID + ".mp4";
                    // The old .mp4 is removed first because File.Move throws when the destination
                    // exists.
                    if (File.Exists(mp4Path)) {
                        File.Delete(mp4Path);
                    }
                    File.Move(tmpPath, mp4Path);
                    // Opening the file leads to MediaOpened, and the player becoming visible hides
                    // the progress panel.
                    this.MediaOpen(mp4Path);
                } else {
                    dlerror.Visibility = Visibility.Visible; 
                }
            }
        }

        private void dmMp4_DownloadProgressChanged(int percent) {
            dlprogress_percent.Text = percent + "%";
            dlprogress_percents.Text = percent + "%";
            // Maps the percentage to a track width clamped at 0, so 10% gives 0, 50% gives 200 and
            // 100% gives 450.
            int width = 5 * percent - 50;
            this.dlprogress_track.Width = width > 0 ? width : 0;
        }

        /// <summary>
        /// The three mode handlers only set playMode, which mediaplayer_MediaEnded reads when the
        /// current song finishes.
        /// </summary>
        private void SequenceMode_Checked(object sender, RoutedEventArgs e) {
            this.playMode = PlayMode.sequence;
        }

        private void RandomMode_Checked(object sender, RoutedEventArgs e) {
            this.playMode = PlayMode.random;
        }

        private void LoopMode_Checked(object sender, RoutedEventArgs e) {
            this.playMode = PlayMode.loop;
        }

        /// <summary>
        /// The three visibility handlers keep the player, download progress and error panels
        /// mutually exclusive. Each one reacts only when its own element becomes Visible, so hiding
        /// the other two does not trigger them.
        /// </summary>
        private void mediaplayer_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (this.mediaplayer.Visibility == Visibility.Visible) {
                this.dlprogress.Visibility = Visibility.Hidden;
                this.dlerror.Visibility = Visibility.Hidden;
            }
        }

        private void dlprogress_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (this.dlprogress.Visibility == Visibility.Visible) {
                this.mediaplayer.Visibility = Visibility.Hidden;
                this.dlerror.Visibility = Visibility.Hidden;
            }
        }

        private void dlerror_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (this.dlerror.Visibility == Visibility.Visible) {
                this.dlprogress.Visibility = Visibility.Hidden;
                this.mediaplayer.Visibility = Visibility.Hidden;
            }
        }
        #endregion

        #region Footer

        private void LogoBtn_Click(object sender, RoutedEventArgs e) {
            // Process.Start hands the home page address to the system's default handler.
            Process.Start("http://home.example/");
        }

        #endregion
    }
}
