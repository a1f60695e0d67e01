/*
 * Records one entry as serializable pass-through properties. It is keyed by an IP string and a
 * data-type string and carries three integer counters, two long values named StartTime and
 * EndTime, and a date.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 安全log表
    /// </summary>
    [Serializable]
    public partial class xy_safety_log : IModelContext
    {

        public int ID
        {
            get { return this._iD; }
            set { this._iD = value; }
        }
        public string AccIp
        {
            get { return this._accIp; }
            set { this._accIp = value; }
        }
        public string DataType
        {
            get { return this._DataType; }
            set { this._DataType = value; }
        }
        /// <summary>
        /// Number1 to Number3 are independent ints, with no meaning enforced here.
        /// </summary>
        public int Number1
        {
            get { return this._number1; }
            set { this._number1 = value; }
        }
        public int Number2
        {
            get { return this._number2; }
            set { this._number2 = value; }
        }
        public int Number3
        {
            get { return this._number3; }
            set { this._number3 = value; }
        }
        /// <summary>
        /// StartTime and EndTime are long, not DateTime, so nothing here relates them to date.
        /// Nothing enforces StartTime &lt;= EndTime either.
        /// </summary>
        public long StartTime
        {
            get { return this._startTime; }
            set { this._startTime = value; }
        }
        public long EndTime
        {
            get { return this._endTime; }
            set { this._endTime = value; }
        }
        public DateTime date
        {
            get { return this._date; }
            set { this._date = value; }
        }

    }
}
