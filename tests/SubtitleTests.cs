using System.IO;
using Xunit;

namespace eltaLix.Tests
{
    public class SubtitleTests
    {
        private readonly Subtitle sub = new Subtitle("Data/sample.srt");

        [Fact]
        public void ReadsBilingualBlocks()
        {
            SubElem two = sub.GetCurSubByPos(3500);
            Assert.Equal(new object[] { 3000, "Two", "二" }, new object[] { two.startPos, two.senEng, two.senChn });
            Assert.Equal("", sub.GetCurSubByPos(5000).senChn);
        }

        // "" stands for no line: an element that is not valid, with empty texts
        [Theory]
        [InlineData(500, "", "", "One")]        // before the first line
        [InlineData(3500, "Two", "One", "Three")] // inside a line
        [InlineData(2500, "", "One", "Two")]    // between two lines
        [InlineData(7000, "", "Three", "")]     // after the last line
        public void FindsCurrentPreviousAndNextLine(int pos, string cur, string prev, string next)
        {
            SubElem[] found = { sub.GetCurSubByPos(pos), sub.GetPrevSubByPos(pos), sub.GetNextSubByPos(pos) };
            Assert.Equal(new[] { cur, prev, next }, new[] { found[0].senEng, found[1].senEng, found[2].senEng });
            Assert.Equal(new[] { cur != "", prev != "", next != "" }, new[] { found[0].IsValid(), found[1].IsValid(), found[2].IsValid() });
            Assert.Equal(new[] { prev != "", next != "" }, new[] { sub.IsExistPrevSub(pos), sub.IsExistNextSub(pos) });
            if (!found[0].IsValid()) Assert.Equal("", found[0].senChn);
        }

        [Fact]
        public void FileWithoutValidBlockThrows()
        {
            File.WriteAllText("empty.srt", "1\nnot a time\nText\n");
            Assert.ThrowsAny<System.Exception>(() => new Subtitle("empty.srt"));
        }
    }
}
