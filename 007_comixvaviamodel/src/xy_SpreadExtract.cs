/*
 * Records one commission settlement entry for a promoter: the user ID, an amount, an added-time
 * string, a review state and the reviewing admin's ID. Each property passes its value straight to
 * its field.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_SpreadExtract】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理推广员佣金日结算<br/>
    ///		生成时间：2012-11-17 12:45:00<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_SpreadExtract : IModelContext
    {
        #region	模型安全代码
        int _iD;
        int _userId;
        decimal _money;
        /// <summary>
        /// The add time is held as a string, so no date parsing or format check happens here, and
        /// any ordering done on it is textual.
        /// </summary>
        string _addTime;
        /// <summary>
        /// State is a plain int that starts at 0, the first of the documented codes, so a new
        /// instance already reads as that state; other integers are accepted too.
        /// </summary>
        int _state;
        int _adminId;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_SpreadExtract()
        {
        }
        /// <summary>
        /// 自增长ID
        /// </summary>
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// 推广员ID
        /// </summary>
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// 提取金额
        /// </summary>
        public decimal Money
        {
            get { return _money; }
            set { _money = value; }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        public string AddTime
        {
            get { return _addTime; }
            set { _addTime = value; }
        }

        /// <summary>
        /// 状态（0/审核中，1/未通过，2/已通过）
        /// </summary>
        public int State
        {
            get { return _state; }
            set { _state = value; }
        }

        /// <summary>
        /// 审核的admin id
        /// </summary>
        public int AdminId
        {
            get { return _adminId; }
            set { _adminId = value; }
        }
        #endregion
    }
}
