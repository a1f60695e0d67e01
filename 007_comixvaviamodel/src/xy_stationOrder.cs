using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_stationOrder 交易表
	/// </summary>
	[Serializable]
	public partial class xy_stationOrder : IModelContext
	{
		#region Model
		/// <summary>
		/// Accessors forward to fields in another part of this partial class, except CurrCode,
		/// which is auto-implemented.
		/// </summary>
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 订单ID
		/// </summary>
		public string OrderId
		{
			get { return _orderId; }
			set { _orderId = value; }
		}
		/// <summary>
		/// 支付金额
		/// </summary>
		public decimal PayMoney
		{
			// Money is decimal so amounts stay exact; VMoney is the coin credited, which need not
			// equal PayMoney.
			get { return _payMoney; }
			set { _payMoney = value; }
		}
		/// <summary>
		/// VCoin
		/// </summary>
		public decimal VMoney
		{
			get { return _vMoney; }
			set { _vMoney = value; }
		}
		/// <summary>
		/// 创建日期
		/// </summary>
		public DateTime Date
		{
			get { return _date; }
			set { _date = value; }
		}
		/// <summary>
		/// 支付日期
		/// </summary>
		public DateTime PayDate
		{
			// Reads as DateTime.MinValue until payment is recorded, since DateTime cannot be null.
			get { return _Paydate; }
			set { _Paydate = value; }
		}
		/// <summary>
		/// 会员ID
		/// </summary>
		public int UserId
		{
			get { return _userId; }
			set { _userId = value; }
		}
		/// <summary>
		/// VIP等级
		/// </summary>
		public int VipLive
		{
			get { return _vipLive; }
			set { _vipLive = value; }
		}
		/// <summary>
		/// Has no description; used as it stands.
		/// </summary>
		public decimal PremLive
		{
			get { return _premLive; }
			set { _premLive = value; }
		}
		/// <summary>
		/// 折扣
		/// </summary>
		public decimal Discount
		{
			// No range is enforced here; whatever applies the discount must check it.
			get { return _discount; }
			set { _discount = value; }
		}
		/// <summary>
		/// 支付状态
		/// </summary>
		public bool OrderState
		{
			// A single flag, true meaning paid; there is no separate failed state.
			get { return _orderState; }
			set { _orderState = value; }
		}
		/// <summary>
		/// 支付回传数据
		/// </summary>
		public string PayResults
		{
			get { return _PayResults; }
			set { _PayResults = value; }
		}
		/// <summary>
		/// 支付方式
		/// </summary>
		public string PayType
		{
			get { return _PayType; }
			set { _PayType = value; }
		}
		/// <summary>
		/// IP
		/// </summary>
		public string CreateIp
		{
			get { return _CreateIp; }
			set { _CreateIp = value; }
		}
		/// <summary>
		/// 支付Ip
		/// </summary>
		public string PayIp
		{
			get { return _PayIp; }
			set { _PayIp = value; }
		}
		/// <summary>
		/// 货币类型
		/// </summary>
		public string CurrCode
		{
			// An auto property, unlike the rest of the class; null until set.
			get;set;
		}
		#endregion Model

	}
}
