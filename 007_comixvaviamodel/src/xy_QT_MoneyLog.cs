/*
 * Records one currency exchange entry as serializable pass-through properties: a user id, a
 * message, two integer amounts and a time.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 游戏兑换记录
    /// </summary>
    [Serializable]
    public partial class xy_QT_MoneyLog : IModelContext
    {
       
        /// <summary>
        /// 序号
        /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 用户编号uid
        /// </summary>
        public int uid
        {
            get { return this._uid; }
            set { this._uid = value; }
        }
        /// <summary>
        /// 日志记录
        /// </summary>
        public string Msg
        {
            // The message is free text stored verbatim, null included.
            get { return this._msg; }
            set { this._msg = value; }
        }
        /// <summary>
        /// 官网用户币数量
        /// </summary>
        public int PTMone
        {
            // Both amounts are int, so they hold whole units only, up to 2,147,483,647. Nothing
            // here converts one amount into the other or checks a rate.
            get { return this._pTMone; }
            set { this._pTMone = value; }
        }
        /// <summary>
        /// 游戏内用户币数量
        /// </summary>
        public int GMoney
        {
            get { return this._gMoney; }
            set { this._gMoney = value; }
        }
        /// <summary>
        /// 兑换时间
        /// </summary>
        public DateTime date
        {
            // The time is whatever the caller assigns; no clock is read here.
            get { return this._date; }
            set { this._date = value; }
        }

    }
}
