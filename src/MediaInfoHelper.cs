using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;
using eltaLix.SongInfoService;

namespace eltaLix
{
    /// <summary>
    /// 通过歌曲服务取得各分类的儿歌列表
    /// </summary>
    public class MediaInfoHelper
    {
        // 服务返回 Result "1" 表示成功，此时 Data 为儿歌的 JSON 数组；否则 Data 为错误信息
        public List<MediaInfo> GetMIListByClass(int classID)
        {
            AppSoapClient songInfoProxy = new AppSoapClient();
            ReturnData rd = songInfoProxy.GetSongList(classID.ToString());
            if (rd.Result != "1")
            {
                throw new Exception("取得第 " + classID + " 类儿歌失败：" + rd.Data);
            }
            return new JavaScriptSerializer().Deserialize<List<MediaInfo>>((string)rd.Data);
        }
    }
}
