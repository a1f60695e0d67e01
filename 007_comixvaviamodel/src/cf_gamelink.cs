/*
 * Holds one game-access configuration row: an integer key, a user id and a game id, a set of page
 * address strings, a payment-type code and a site address. Each value sits behind a plain property
 * over its own backing field. Nothing is computed or checked, so whatever the data layer or a
 * caller assigns is exactly what every reader sees. The type is marked for runtime serialization,
 * which copies the fields rather than calling these accessors.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 客户端游戏接入链接地址表
    /// </summary>
    [Serializable]
    public partial class cf_gamelink : IModelContext
    {
        /// <summary>
        /// iD(主键)
        /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// uid(接入用户id)
        /// </summary>
        public int uid
        {
            get { return this._uid; }
            set { this._uid = value; }
        }
        /// <summary>
        /// 游戏id
        /// </summary>
        public int gameid
        {
            // Typed int here, while bbs_bk.Gameid is a string, so comparing the two ids requires
            // converting one side, for example parsing "12" to match 12.
            get { return this._gameid; }
            set { this._gameid = value; }
        }
        /// <summary>
        /// 错误页面
        /// </summary>
        public string pErrorPage
        {
            // The address strings are stored verbatim, with no trimming, URL check or null
            // replacement, so a reader that receives null or an empty string must handle it
            // itself.
            get { return this._pErrorPage; }
            set { this._pErrorPage = value; }
        }
        /// <summary>
        /// 充值页面
        /// </summary>
        public string pPayPage
        {
            get { return this._pPayPage; }
            set { this._pPayPage = value; }
        }
        /// <summary>
        /// 登录页
        /// </summary>
        public string pLoginpage
        {
            get { return this._pLoginpage; }
            set { this._pLoginpage = value; }
        }
        /// <summary>
        /// 论坛
        /// </summary>
        public string pBbsPage
        {
            get { return this._pBbsPage; }
            set { this._pBbsPage = value; }
        }
        /// <summary>
        /// 客服页面
        /// </summary>
        public string pServicePage
        {
            get { return this._pServicePage; }
            set { this._pServicePage = value; }
        }
        /// <summary>
        /// 客户端下载
        /// </summary>
        public string pClientDownload
        {
            get { return this._pClientDownload; }
            set { this._pClientDownload = value; }
        }
        /// <summary>
        /// 礼包页面
        /// </summary>
        public string pGiftPage
        {
            get { return this._pGiftPage; }
            set { this._pGiftPage = value; }
        }
        /// <summary>
        /// 区服页面
        /// </summary>
        public string pServerPage
        {
            get { return this._pServerPage; }
            set { this._pServerPage = value; }
        }
        /// <summary>
        /// 公告
        /// </summary>
        public string pAnnounPage
        {
            get { return this._pAnnounPage; }
            set { this._pAnnounPage = value; }
        }
        /// <summary>
        /// 游戏充值回调地址
        /// </summary>
        public string pCallBackPage
        {
            get { return this._pCallBackPage; }
            set { this._pCallBackPage = value; }
        }
        /// <summary>
        /// 游戏充值回调地址
        /// </summary>
        public string pCallBackSynPage
        {
            // Uses a separate backing field from pCallBackPage, so setting one callback address
            // leaves the other unchanged.
            get { return this._pCallBackSynPage; }
            set { this._pCallBackSynPage = value; }
        }
        /// <summary>
        /// 客户端收藏页面
        /// </summary>
        public string pFavoritesPage
        {
            get { return this._pFavoritesPage; }
            set { this._pFavoritesPage = value; }
        }
        /// <summary>
        /// 防沉迷链接
        /// </summary>
        public string pFCMPage
        {
            get { return this._pFCMPage; }
            set { this._pFCMPage = value; }
        }
        /// <summary>
        /// 充值方式(0无，1，完美支付，2首游支付)
        /// </summary>
        public int sPayType
        {
            // Accepts any int. A value outside the listed codes, such as 3, is kept as 3, and
            // interpreting it is left to callers.
            get { return this._sPayType; }
            set { this._sPayType = value; }
        }
        /// <summary>
        /// 主页地址
        /// </summary>
        public string WebSite
        {
            // Stored exactly as given; it is not combined with, or checked against, the page
            // addresses above.
            get { return this._webSite; }
            set { this._webSite = value; }
        }

    }
}
