namespace eltaLix
{
    /// <summary>
    /// 儿歌资料，字段名与歌曲服务返回的 JSON 一致
    /// </summary>
    public class MediaInfo
    {
        public string songID;   // 媒体ID
        public string engName;  // 英文名
        public string chiName;  // 中文名
        public string maker;    // 制作者
        public int playTimes;   // 播放次数
    }
}
