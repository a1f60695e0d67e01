/*
 * Holds one record linking a promoter to a registered user as serializable properties that pass
 * values through unchanged. It contains integer ids for the promoter, user, game and server,
 * account, IP and name strings, and a registration time. The game and server names are stored
 * alongside their ids, and nothing here keeps them in step.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Linq.Expressions;

namespace com.ixvavia.model
{
    /// <summary>
    /// 推广账号主表
    /// </summary>
    [Serializable]
    public partial class tg_Spread_Admin : IModelContext
    {
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 推广员ID
        /// </summary>
        public int SpreadID
        {
            // An int here, whereas tg_SpreadUser.Spread_ID is a string, so matching them needs a
            // conversion.
            get { return this._SpreadID; }
            set { this._SpreadID = value; }
        }
        /// <summary>
        /// 用户推广员名字
        /// </summary>
        public string UserName
        {
            get { return this._UserName; }
            set { this._UserName = value; }
        }
        /// <summary>
        /// 用户id
        /// </summary>
        public int UserID
        {
            get { return this._UserID; }
            set { this._UserID = value; }
        }
        /// <summary>
        /// 游戏id
        /// </summary>
        public int GameID
        {
            get { return this._GameID; }
            set { this._GameID = value; }
        }
        /// <summary>
        /// 区域ID
        /// </summary>
        public int ServerID
        {
            get { return this._ServerID; }
            set { this._ServerID = value; }
        }
        /// <summary>
        /// 账号
        /// </summary>
        public string Account
        {
            get { return this._Account; }
            set { this._Account = value; }
        }
        /// <summary>
        /// 注册者ip
        /// </summary>
        public string IP
        {
            // The IP is stored as raw text with no parsing, so IPv4 forms, IPv6 forms and
            // malformed values all pass through.
            get { return this._IP; }
            set { this._IP = value; }
        }
        /// <summary>
        /// Changing GameID does not update GameName. For example, switching GameID from 3 to 4
        /// leaves the old name in place until a caller assigns a new one.
        /// </summary>
        public string GameName
        {
            get { return this._GameName; }
            set { this._GameName = value; }
        }
        public string ServerName
        {
            get { return this._ServerName; }
            set { this._ServerName = value; }
        }
        /// <summary>
        /// 注册时间
        /// </summary>
        public DateTime date_ZC
        {
            get { return this._date_ZC; }
            set { this._date_ZC = value; }
        }

    }
}
