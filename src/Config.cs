using System;
using System.IO;

namespace eltaLix
{
    /// <summary>
    /// 播放器配置：应用程序目录下的 Config.txt，第一行为上次的分类，第二行为上次的儿歌ID
    /// </summary>
    public class Config
    {
        private string path = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Config.txt";

        public string LastClass { get; private set; }
        public string LastSongID { get; private set; }

        public Config()
        {
            string[] lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            LastClass = lines.Length > 0 ? lines[0] : "";
            LastSongID = lines.Length > 1 ? lines[1] : "";
        }

        public void SetLastClassAndSongID(string lastClass, string lastSongID)
        {
            File.WriteAllLines(path, new string[] { lastClass, lastSongID });
            LastClass = lastClass;
            LastSongID = lastSongID;
        }
    }
}
