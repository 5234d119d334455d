using System;
using System.IO;
using Xunit;

namespace eltaLix.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void NextInstanceReadsWhatOneStores()
        {
            new Config().SetLastClassAndSongID("3", "301");
            Config config = new Config();
            Assert.Equal(new[] { "3", "301" }, new[] { config.LastClass, config.LastSongID });
        }

        [Fact]
        public void NoFileGivesEmptyValues()
        {
            File.Delete(AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "Config.txt");
            Config config = new Config();
            Assert.Equal(new[] { "", "" }, new[] { config.LastClass, config.LastSongID });
        }
    }
}
