using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace eltaLix
{
    /// <summary>
    /// 一条双语字幕，位置以毫秒计；找不到字幕时为无效项，文字为空
    /// </summary>
    public class SubElem
    {
        public int startPos = -1;
        public int endPos = -1;
        public string senEng = "";
        public string senChn = "";

        public bool IsValid()
        {
            return startPos >= 0;
        }
    }

    /// <summary>
    /// 双语字幕文件（.srt）：每段为序号、时间行、英文行、中文行，段与段以空行分开
    /// </summary>
    public class Subtitle
    {
        private static readonly Regex timeLine = new Regex(
            @"^(\d+):(\d+):(\d+)[,.](\d+)\s*-->\s*(\d+):(\d+):(\d+)[,.](\d+)");

        private List<SubElem> subs = new List<SubElem>();

        public Subtitle(string srtPath)
        {
            string text = File.ReadAllText(srtPath, Encoding.UTF8).Replace("\r", "");
            foreach (string block in Regex.Split(text, @"\n\s*\n"))
            {
                string[] lines = block.Trim().Split('\n');
                Match m = lines.Length > 2 ? timeLine.Match(lines[1].Trim()) : Match.Empty;
                if (!m.Success)
                {
                    continue;
                }
                SubElem elem = new SubElem();
                elem.startPos = ToMilliseconds(m, 1);
                elem.endPos = ToMilliseconds(m, 5);
                elem.senEng = lines[2].Trim();
                elem.senChn = lines.Length > 3 ? lines[3].Trim() : "";
                subs.Add(elem);
            }
            if (subs.Count == 0)
            {
                throw new InvalidDataException("字幕文件中没有有效的字幕：" + srtPath);
            }
            subs.Sort((a, b) => a.startPos.CompareTo(b.startPos));
        }

        private static int ToMilliseconds(Match m, int group)
        {
            return ((int.Parse(m.Groups[group].Value) * 60 + int.Parse(m.Groups[group + 1].Value)) * 60
                + int.Parse(m.Groups[group + 2].Value)) * 1000 + int.Parse(m.Groups[group + 3].Value);
        }

        // 包含该位置的字幕序号，没有则为 -1
        private int IndexByPos(int pos)
        {
            return subs.FindIndex(s => s.startPos <= pos && pos < s.endPos);
        }

        private SubElem At(int index)
        {
            return index >= 0 && index < subs.Count ? subs[index] : new SubElem();
        }

        public SubElem GetCurSubByPos(int pos)
        {
            return At(IndexByPos(pos));
        }

        public SubElem GetNextSubByPos(int pos)
        {
            return At(subs.FindIndex(s => s.startPos > pos));
        }

        public SubElem GetPrevSubByPos(int pos)
        {
            int index = IndexByPos(pos);
            // 位于两段字幕之间时，取最后一段已开始的字幕
            return At(index >= 0 ? index - 1 : subs.FindLastIndex(s => s.startPos < pos));
        }

        public bool IsExistPrevSub(int pos)
        {
            return GetPrevSubByPos(pos).IsValid();
        }

        public bool IsExistNextSub(int pos)
        {
            return GetNextSubByPos(pos).IsValid();
        }
    }
}
