/*
 * Records one draw made by a user: when it happened, which user by ID and account string, the item
 * name, a deleted flag, free and paid draw counts, an item state string, a points-awarded flag and
 * a source string. Properties are direct get/set pairs, so nothing here counts draws or changes
 * state.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_prize_notes】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理用户抽奖记录<br/>
    ///		生成时间：2012-11-17 12:45:04<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_prize_notes : IModelContext
    {
        #region	模型安全代码
        int _ID;
        /// <summary>
        /// time starts at DateTime.MinValue until set.
        /// </summary>
        DateTime _time;
        int _userID;
        string _userNum;
        string _pName;
        bool _isdelete;
        /// <summary>
        /// freeNum and scoreNum are separate ints, both 0 on a new instance; neither is incremented
        /// by this class.
        /// </summary>
        int _freeNum;
        int _scoreNum;
        /// <summary>
        /// state is free text, with no fixed set of values enforced here.
        /// </summary>
        string _state;
        bool _isscore;
        /// <summary>
        /// The field is _from and the property is named from; from is a contextual keyword in C#,
        /// valid as an identifier outside query expressions.
        /// </summary>
        string _from;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_prize_notes()
        {
        }
        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 抽奖日期
        /// </summary>
        public DateTime time
        {
            get { return _time; }
            set { _time = value; }
        }

        /// <summary>
        /// 用户UID
        /// </summary>
        public int userID
        {
            get { return _userID; }
            set { _userID = value; }
        }

        /// <summary>
        /// 用户帐号
        /// </summary>
        public string userNum
        {
            get { return _userNum; }
            set { _userNum = value; }
        }

        /// <summary>
        /// 物品名称
        /// </summary>
        public string pName
        {
            get { return _pName; }
            set { _pName = value; }
        }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool isdelete
        {
            get { return _isdelete; }
            set { _isdelete = value; }
        }

        /// <summary>
        /// 免费抽奖用的次数
        /// </summary>
        public int freeNum
        {
            get { return _freeNum; }
            set { _freeNum = value; }
        }

        /// <summary>
        /// 付费抽奖用的次数
        /// </summary>
        public int scoreNum
        {
            get { return _scoreNum; }
            set { _scoreNum = value; }
        }

        /// <summary>
        /// 物品的状态
        /// </summary>
        public string state
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// 是否奖励了积分
        /// </summary>
        public bool isscore
        {
            get { return _isscore; }
            set { _isscore = value; }
        }

        /// <summary>
        /// 是否活动抽奖 1是 0 否
        /// </summary>
        public string from
        {
            // Although documented as 1 or 0, the value is a string, so "1" and "0" are compared as
            // text and null means unset.
            get { return _from; }
            set { _from = value; }
        }
        #endregion
    }
}
