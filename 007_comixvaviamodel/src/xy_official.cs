/*
 * Holds one partner-site link as serializable pass-through properties: an integer key, a game id,
 * a name and a URL.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 官方合作垂直网站
    /// </summary>
    [Serializable]
    public partial class xy_official : IModelContext
    {
        /// <summary>
        /// 主键ID
        /// </summary>
        public int ID
        {
            get { return this._ID; }
            set { this._ID = value; }
        }
        /// <summary>
        /// 游戏ID
        /// </summary>
        public int GameId
        {
            // GameId is an int, matching cf_gamelink.gameid but not bbs_bk.Gameid, which is a
            // string.
            get { return this._GameId; }
            set { this._GameId = value; }
        }
        /// <summary>
        /// 临时名称
        /// </summary>
        public string TempName
        {
            get { return this._TempName; }
            set { this._TempName = value; }
        }
        /// <summary>
        /// 链接地址
        /// </summary>
        public string Url
        {
            // The URL is stored verbatim with no format check, so null or empty values pass
            // through.
            get { return this._Url; }
            set { this._Url = value; }
        }

    }
}
