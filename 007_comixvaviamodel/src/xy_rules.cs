using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_rules 操作记录表
	/// </summary>
	[Serializable]
	public partial class xy_rules : IModelContext
	{
		#region Model
		/// <summary>
		/// One row per user and OperationKey, counting repeats of that operation.
		/// </summary>
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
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
		/// 操作KEY
		/// </summary>
		public string OperationKey
		{
			get { return _operationKey; }
			set { _operationKey = value; }
		}
		/// <summary>
		/// 已操作次数
		/// </summary>
		public int OperCount
		{
			// Compared with OperMaxCount to decide whether another attempt is allowed; both start
			// at 0 when unset.
			get { return _operCount; }
			set { _operCount = value; }
		}
		/// <summary>
		/// 第一次操作时间
		/// </summary>
		public DateTime OperTime
		{
			// Marks the start of the counting window, while OperLastTime moves with every attempt.
			get { return _operTime; }
			set { _operTime = value; }
		}
		/// <summary>
		/// 最后操作时间
		/// </summary>
		public DateTime OperLastTime
		{
			get { return _operLastTime; }
			set { _operLastTime = value; }
		}
		/// <summary>
		/// 操作最大次数
		/// </summary>
		public int OperMaxCount
		{
			get { return _operMaxCount; }
			set { _operMaxCount = value; }
		}
		#endregion Model

	}
}
