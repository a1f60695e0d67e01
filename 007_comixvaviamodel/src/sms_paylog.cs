using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// sms_Paylog 缴费纪录
	/// </summary>
	[Serializable]
	public partial class sms_Paylog : IModelContext
	{
		#region Model
		/// <summary>
		/// One SMS billing payment.
		/// </summary>
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 缴费时间
		/// </summary>
		public DateTime PayTime
		{
			get { return _payTime; }
			set { _payTime = value; }
		}
		/// <summary>
		/// 缴费金额
		/// </summary>
		public decimal PayMoney
		{
			get { return _payMoney; }
			set { _payMoney = value; }
		}
		/// <summary>
		/// 缴费短信条数
		/// </summary>
		public int PayCount
		{
			// Message count bought, kept apart from PayMoney; no rate is fixed here.
			get { return _payCount; }
			set { _payCount = value; }
		}
		/// <summary>
		/// 缴费用户
		/// </summary>
		public int PayUser
		{
			get { return _payUser; }
			set { _payUser = value; }
		}
		/// <summary>
		/// 缴费记录创建人
		/// </summary>
		public int Manager
		{
			// PayUser is who pays; Manager is who entered the record. Both are int ids.
			get { return _manager; }
			set { _manager = value; }
		}
		#endregion Model

	}
}
