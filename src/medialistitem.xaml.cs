/*
 * A list tile for one media entry. The constructor fills the title, maker and play-count labels
 * from a MediaInfo and shows a cached cover from a MediaImg folder under the application base if
 * that file exists. LoadMediaImg fills in a missing cover by downloading it asynchronously to that
 * cached path; if the download fails, it loads the remote URL directly instead. Mouse handlers
 * swap the margin and shadow style to lift the tile on hover and flatten it while the button is
 * held.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;//Thread(线程)、ThreadPool(线程池)都在此命名空间下
using System.ComponentModel;//BackGroundWorker(多线程)类型定义的命名空间
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using eltaLix.SongInfoService;

namespace eltaLix
{
    /// <summary>
    /// medialistitem.xaml 的交互逻辑
    /// </summary>
    public partial class MediaListItem : UserControl
    {
        MediaInfo mi;
        bool isDownloaded = false;
        bool isSelected = false;
        string imgPath;
        /// <summary>
        /// Set only when an image source is assigned, not when a download starts; once set,
        /// LoadMediaImg returns immediately.
        /// </summary>
        bool isLoadImg = false;

        /// <summary>
        /// The setter only repaints the sign and label, green for downloaded and red otherwise;
        /// this class itself never reads or sets the value.
        /// </summary>
        public bool IsDownloaded
        {
            get { return isDownloaded; }
            set
            {
                isDownloaded = value;
                SolidColorBrush redcolor = new SolidColorBrush(Colors.Red);
                SolidColorBrush greencolor = new SolidColorBrush(Colors.Green);
                isdownloaded_sign.Fill = isDownloaded ? greencolor : redcolor;
                isdownloaded_text.Foreground = isDownloaded ? greencolor : redcolor;
                isdownloaded_text.Content = isDownloaded ? "已下载" : "未下载";
            }
        }

        /// <summary>
        /// Selected tiles get the yellow background, others the pale one; a new brush is built on
        /// every assignment.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                SolidColorBrush pinkcolor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#fff8e8b0"));
                SolidColorBrush yellowcolor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#fffcbf04"));
                medialistitem.Background = isSelected ? yellowcolor : pinkcolor;
            }
        }
        /// <summary>
        /// Both read through mi, which is assigned in the constructor.
        /// </summary>
        public string SongID { get { return mi.songID; } }//获取媒体ID
        public string MediaName { get { return mi.engName; } }//获取媒体英文名

        public MediaListItem(MediaInfo miP)
        {
            InitializeComponent();
            try
            {
                mi = miP;//获取媒体信息

                mediatitle.ToolTip = mi.chiName;//媒体名称显示，在提示栏提示中文名
                mediatitletext.Text = mi.engName;
                // The cache file is keyed by songID, so songID 42 maps to MediaImg\42.jpg under
                // the application base, while the download URL is built from maker and engName
                // instead.
                imgPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "MediaImg\\" + mi.songID + ".jpg";//图片存放路径 应用程序目录\MediaImg\媒体ID.jpg

                // The constructor only uses an existing cached file; any network fetch is left to
                // LoadMediaImg.
                if (File.Exists(imgPath))
                {
                    BitmapImage bmpimg = new BitmapImage(new Uri(imgPath, UriKind.Absolute));//加载本地图片
                    mediaimg.Source = bmpimg;
                    isLoadImg = true;
                }

                maker.Content = mi.maker;//媒体制作者
                makerT.ToolTip = "制作：" + mi.maker;

                playtimes.Content = mi.playTimes + " 人看过";//媒体播放次数
                playtimesT.ToolTip = "播放：" + mi.playTimes + " 人看过";
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //鼠标划入
        private void Grid_MouseEnter(object sender, MouseEventArgs e)
        {
            // Thickness(1,0,3,4) moves the tile one pixel left and two up compared with the
            // resting Thickness(2), which together with the shadow style gives the lifted look.
            medialistitem.Margin = new Thickness(1, 0, 3, 4);
            mlishadow.Style = this.Resources["Rectangle_MLIShadow"] as Style;
        }

        //鼠标划出
        private void Grid_MouseLeave(object sender, MouseEventArgs e)
        {
            medialistitem.Margin = new Thickness(2);
            mlishadow.Style = this.Resources["Rectangle_MLI"] as Style;
        }
        //鼠标左击时
        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press drops the tile back to its resting position; the button-up handler lifts it
            // again, since the pointer is still over the tile.
            medialistitem.Margin = new Thickness(2);
            mlishadow.Style = this.Resources["Rectangle_MLI"] as Style;
        }
        //鼠标左击后
        private void Grid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            medialistitem.Margin = new Thickness(1, 0, 3, 4);
            mlishadow.Style = this.Resources["Rectangle_MLIShadow"] as Style;
        }

        public void LoadMediaImg()
        {
            if (!isLoadImg)
            {
                // Checks the cache again in case the file has appeared since the constructor ran.
                if (File.Exists(imgPath))//判断本地图片是否已存在
                {
                    SetMediaImgSrc(imgPath);
                    return;
                }

                // WebClient raises DownloadFileCompleted through the synchronization context of
                // the starting thread, so when it is started from the UI thread the handler can
                // update mediaimg.
                WebClient wc = new WebClient();
                wc.DownloadFileCompleted += wc_DownloadFileCompleted;

                string dir = System.IO.Path.GetDirectoryName(imgPath);
                // The target folder has to exist before the file can be written.
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }

                //异步下载地址 Data2/制作者英文名/媒体名.jpg
                wc.DownloadFileAsync(new Uri("http://songs.example/Data2/" + mi.maker + "/" + mi.engName + ".jpg"), imgPath);
            }
        }

        //下载完毕后
        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {

            // On failure the image is pointed at the same remote URL, so BitmapImage fetches it
            // itself without caching it. In both branches isLoadImg ends up true, so LoadMediaImg
            // does not try again.
            if (e.Error == null && File.Exists(imgPath))
            {
                SetMediaImgSrc(imgPath);//显示本地图片
            }
            else//如果下载失败
            {
                SetMediaImgSrc("http://songs.example/Data2/" + mi.maker + "/" + mi.engName + ".jpg");
            }
        }

        private void SetMediaImgSrc(string path)
        {
            // The path must be absolute; it is either the local cache file or the http URL.
            BitmapImage bmpimg = new BitmapImage(new Uri(path, UriKind.Absolute));//加载图片
            mediaimg.Source = bmpimg;
            isLoadImg = true;
        }
    }
}
