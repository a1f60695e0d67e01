using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// cf_order 订单表(2009-10-08修改)
	/// </summary>
	[Serializable]
	public partial class cf_order : IModelContext
	{
		#region Model

		/// <summary>
		///用户编号，非自动增长，请求接口时由商户系统生成。必填
		/// </summary>
		public int ID
		{
			// Per the field's description, this is set by the merchant system, not
			// auto-incremented, so the caller must supply it before saving.
			get { return _ID; }
			set { _ID = value; }
		}
		/// <summary>
		///设置商户订单号，通过该参数传入后匹配网银订单当条订单数据，用于订单查询操作。网银交易成功后该参数会以接口全局返回参数返回。
		/// </summary>
		public string PayOrderId
		{
			// The merchant order number the gateway returns, used to match the callback to this
			// row.
			get { return _PayOrderId; }
			set { _PayOrderId = value; }
		}
		/// <summary>
		///设置（在线支付[WY]、点卡充值[DK]、点卡充值[QQ]）
		/// </summary>
		public string FangShi
		{
			// Per the field's description, one of the codes WY, DK or QQ.
			get { return _FangShi; }
			set { _FangShi = value; }
		}
		/// <summary>
		///读取商户订单号
		/// </summary>
		public string OrderId
		{
			get { return _OrderId; }
			set { _OrderId = value; }
		}
		/// <summary>
		/// 状态
		/// </summary>
		public int State
		{
			get { return _State; }
			set { _State = value; }
		}
		/// <summary>
		/// 发送次数
		/// </summary>
		public int SendCount
		{
			// Defaults to 0 on a new order.
			get { return _SendCount; }
			set { _SendCount = value; }
		}
		public bool EndOff
		{
			get { return _EndOff; }
			set { _EndOff = value; }
		}
		/// <summary>
		/// 玩家充值金额
		/// </summary>
		public decimal PayMoney
		{
			get { return _PayMoney; }
			set { _PayMoney = value; }
		}
		/// <summary>
		/// 游戏币数量
		/// </summary>
		public decimal GameMoney
		{
			// Credited amount, kept apart from PayMoney; no ratio between them is fixed here.
			get { return _GameMoney; }
			set { _GameMoney = value; }
		}
		/// <summary>
		///  MNUMBER 只保留 KQ快钱的数据(以后不允许快钱将需要修改这个字段名)
		/// </summary>
		public string mNumber
		{
			// Per its own description, this column is kept only for one gateway's data.
			get { return _mNumber; }
			set { _mNumber = value; }
		}
		/// <summary>
		/// 充值时间
		/// </summary>
		public DateTime PayDate
		{
			get { return _PayDate; }
			set { _PayDate = value; }
		}
		/// <summary>
		/// 创建日期
		/// </summary>
		public DateTime OrderTime
		{
			get { return _OrderTime; }
			set { _OrderTime = value; }
		}
		/// <summary>
		/// 支付网关过来的数据
		/// </summary>
		public string PayGameResult
		{
			get { return _PayGameResult; }
			set { _PayGameResult = value; }
		}
		/// <summary>
		/// 支付平台的数据
		/// </summary>
		public string PayResult
		{
			get { return _PayResult; }
			set { _PayResult = value; }
		}
		/// <summary>
		/// 充值账户
		/// </summary>
		public string PayUid
		{
			get { return _PayUid; }
			set { _PayUid = value; }
		}
		/// <summary>
		/// 充值的日期
		/// </summary>
		public string SendTo
		{
			// Held as string although described as a date, so it must be parsed before any date
			// arithmetic.
			get { return _SendTo; }
			set { _SendTo = value; }
		}
		/// <summary>
		/// 游戏ID
		/// </summary>
		public string Game
		{
			// Game and Server are stored as strings here, unlike the int ids in other tables.
			get { return _Game; }
			set { _Game = value; }
		}
		/// <summary>
		/// 充值到服务器ID
		/// </summary>
		public string Server
		{
			get { return _Server; }
			set { _Server = value; }
		}
		#endregion Model

	}
}
