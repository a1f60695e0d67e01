/*
 * Records one recharge as plain data: the order string, the user and account, the amount, the game
 * and server both by ID and by name, and four decimal earnings figures. Each property reads and
 * writes its own private field with no validation. The class therefore never derives the earnings
 * from the amount or keeps the ID and name pairs in step. Callers set each value themselves after
 * the empty constructor; the Serializable attribute makes the private field names part of the
 * binary serialized form.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【tg_Recharge】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：用户充值记录<br/>
    ///		生成时间：2012-11-17 12:45:00<br/>
    /// </remarks>
    [System.Serializable]
    public class tg_Recharge : IModelContext
    {
        #region	模型安全代码
        int _iD;
        string _DingDan;
        string _Spread_ID;
        int _Userid;
        string _R_Account;
        /// <summary>
        /// Money values use decimal, so base-ten amounts such as 0.10 are held exactly rather than
        /// as binary fractions; all amounts start at 0.
        /// </summary>
        decimal _R_Money;
        int _GameID;
        int _ServerID;
        /// <summary>
        /// SPro and SProEr are separate stored values; neither is computed from R_Money here, and
        /// nothing requires them to sum to any total.
        /// </summary>
        decimal _SPro;
        decimal _SProEr;
        /// <summary>
        /// D_Money and D_MoneyEr are likewise independent fields that the caller fills, and
        /// negative values are accepted.
        /// </summary>
        decimal _D_Money;
        decimal _D_MoneyEr;
        DateTime _DateTime;
        string _GameName;
        string _ServerName;
        /// <summary>
        /// 构造函数
        /// </summary>
        public tg_Recharge()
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
        /// 充值订单
        /// </summary>
        public string DingDan
        {
            get { return _DingDan; }
            set { _DingDan = value; }
        }

        /// <summary>
        /// 相关推广ID
        /// </summary>
        public string Spread_ID
        {
            get { return _Spread_ID; }
            set { _Spread_ID = value; }
        }

        /// <summary>
        /// 充值用户ID
        /// </summary>
        public int Userid
        {
            get { return _Userid; }
            set { _Userid = value; }
        }

        /// <summary>
        /// 充值账户
        /// </summary>
        public string R_Account
        {
            get { return _R_Account; }
            set { _R_Account = value; }
        }

        /// <summary>
        /// 充值金额
        /// </summary>
        public decimal R_Money
        {
            get { return _R_Money; }
            set { _R_Money = value; }
        }

        /// <summary>
        /// 充值游戏ID
        /// </summary>
        public int GameID
        {
            get { return _GameID; }
            set { _GameID = value; }
        }

        /// <summary>
        /// 充值区ID
        /// </summary>
        public int ServerID
        {
            get { return _ServerID; }
            set { _ServerID = value; }
        }

        /// <summary>
        /// 系统收益（运营上级）
        /// </summary>
        public decimal SPro
        {
            get { return _SPro; }
            set { _SPro = value; }
        }

        /// <summary>
        /// 系统收益（运营自己）
        /// </summary>
        public decimal SProEr
        {
            get { return _SProEr; }
            set { _SProEr = value; }
        }

        /// <summary>
        /// 推广收益（推广上级）
        /// </summary>
        public decimal D_Money
        {
            get { return _D_Money; }
            set { _D_Money = value; }
        }

        /// <summary>
        /// 推广收益（推广自己）
        /// </summary>
        public decimal D_MoneyEr
        {
            get { return _D_MoneyEr; }
            set { _D_MoneyEr = value; }
        }

        /// <summary>
        /// 充值时间
        /// </summary>
        public DateTime DateTime
        {
            // The property shares its name with the System.DateTime type it returns; C# resolves
            // the two by context, so type positions such as the field declaration still refer to
            // the struct.
            get { return _DateTime; }
            set { _DateTime = value; }
        }

        /// <summary>
        /// 游戏名称
        /// </summary>
        public string GameName
        {
            get { return _GameName; }
            set { _GameName = value; }
        }

        /// <summary>
        /// 游戏区名称
        /// </summary>
        public string ServerName
        {
            get { return _ServerName; }
            set { _ServerName = value; }
        }
        #endregion
    }
}
