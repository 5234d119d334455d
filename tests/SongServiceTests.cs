using System;
using eltaLix.SongInfoService;
using Xunit;

namespace eltaLix.Tests
{
    [Collection("server")]
    public class SongServiceTests
    {
        private readonly ServerFixture fixture;

        public SongServiceTests(ServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void CategoryGivesItsSongs()
        {
            var songs = new MediaInfoHelper().GetMIListByClass(1);
            Assert.Equal(2, songs.Count);
            MediaInfo first = songs[0];
            Assert.Equal(new object[] { "101", "Twinkle Twinkle Little Star", "小星星", "Kids", 1280 },
                new object[] { first.songID, first.engName, first.chiName, first.maker, first.playTimes });
        }

        [Fact]
        public void CategoryWithoutSongsIsEmpty()
        {
            Assert.Empty(new MediaInfoHelper().GetMIListByClass(13));
        }

        [Fact]
        public void FailedListThrowsWithServiceMessage()
        {
            Exception e = Assert.ThrowsAny<Exception>(() => new MediaInfoHelper().GetMIListByClass(14));
            Assert.Contains("no such category: 14", e.Message);
        }

        [Fact]
        public void SetUseReachesServiceWithCode()
        {
            Assert.Equal("1", new AppSoapClient().SetUse("00AABBCCDDEE").Result);
            Assert.Contains("00AABBCCDDEE", fixture.Server.Uses);
        }
    }
}
