/*
 * Links a user to a game and a server as serializable pass-through properties. It holds long user,
 * game and server ids and a last-join time.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 我的游戏列表
    /// </summary>
    [Serializable]
    public partial class xy_mygame : IModelContext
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
        /// 用户id
        /// </summary>
        public long UserId
        {
            // The ids are long here, while xy_notes.uID is an int. A value over 2,147,483,647 fits
            // here but not there, so converting back needs a range check.
            get { return this._userId; }
            set { this._userId = value; }
        }
        /// <summary>
        /// 游戏id
        /// </summary>
        public long GameId
        {
            get { return this._gameId; }
            set { this._gameId = value; }
        }
        /// <summary>
        /// 所属服务
        /// </summary>
        public long ServerId
        {
            get { return this._serverId; }
            set { this._serverId = value; }
        }
        /// <summary>
        /// 最后登入
        /// </summary>
        public DateTime LastJoin
        {
            get { return this._lastJoin; }
            set { this._lastJoin = value; }
        }

    }
}
