using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_SpreadUserDeil:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_SpreadUserDeil : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// A payout request from a promoting user.
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 推广用户ID
		/// </summary>
		public int UserID
		{
			get { return _UserID; }
			set { _UserID = value; }
		}
		/// <summary>
		/// 推广用户账号
		/// </summary>
		public string Account
		{
			get { return _Account; }
			set { _Account = value; }
		}
		/// <summary>
		/// 申请提取金额数
		/// </summary>
		public decimal ApplyMoney
		{
			// Decimal keeps the requested amount exact; no upper or lower bound is checked here.
			get { return _ApplyMoney; }
			set { _ApplyMoney = value; }
		}
		/// <summary>
		/// 银行名称
		/// </summary>
		public string D_Bank
		{
			get { return _D_Bank; }
			set { _D_Bank = value; }
		}
		/// <summary>
		/// 银行账号
		/// </summary>
		public string D_Account
		{
			get { return _D_Account; }
			set { _D_Account = value; }
		}
		/// <summary>
		/// 银行开户人姓名
		/// </summary>
		public string D_UserName
		{
			get { return _D_UserName; }
			set { _D_UserName = value; }
		}
		/// <summary>
		/// 是否已审核
		/// </summary>
		public int IsSH
		{
			// An int, not a bool, though described as a yes/no review flag; 0 is the default.
			get { return _IsSH; }
			set { _IsSH = value; }
		}
		#endregion Model

	}
}
