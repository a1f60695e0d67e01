/*
 * Records a user's client trace as serializable pass-through properties with no rules of their
 * own: an IP string, two machine identifier strings, a timestamp and a login counter.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 中心用户交易信息
    /// </summary>
    [Serializable]
    public partial class cf_postuser : IModelContext
    {
       /// <summary>
       /// 主键iD
       /// </summary>
        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        /// <summary>
        /// 登出ip
        /// </summary>
        public string Ip
        {
            get { return this._ip; }
            set { this._ip = value; }
        }
        /// <summary>
        /// uid
        /// </summary>
        public string uid
        {
            // uid is a string here, unlike cf_gamelink.uid, which is an int, so joining the two
            // needs a conversion.
            get { return this._uid; }
            set { this._uid = value; }
        }
        /// <summary>
        /// 机器识别码(硬盘)
        /// </summary>
        public string mac
        {
            get { return this._mac; }
            set { this._mac = value; }
        }
        /// <summary>
        /// 机器识别码(系统序列号)
        /// </summary>
        public string mak
        {
            get { return this._mak; }
            set { this._mak = value; }
        }
        /// <summary>
        /// 加入时间
        /// </summary>
        public DateTime addTime
        {
            get { return this._addTime; }
            set { this._addTime = value; }
        }
        /// <summary>
        /// 登陆次数
        /// </summary>
        public int loginCount
        {
            // Nothing here increments the counter. Whoever records a login must read the value,
            // add one and assign the result, for example 4 becomes 5.
            get { return this._loginCount; }
            set { this._loginCount = value; }
        }

    }
}
