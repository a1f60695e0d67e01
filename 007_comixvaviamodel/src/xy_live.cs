using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_live:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_live : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// Accessors forward to fields in another part of this partial class.
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public long UserId
		{
			// A long here, while most other tables hold user ids as int.
			get { return _userId; }
			set { _userId = value; }
		}
		/// <summary>
		/// 用户等级
		/// </summary>
		public int Live
		{
			get { return _live; }
			set { _live = value; }
		}
		/// <summary>
		/// 用户贡献值
		/// </summary>
		public decimal Score
		{
			// Decimal, so fractional contribution values are kept exactly.
			get { return _score; }
			set { _score = value; }
		}
		#endregion Model

	}
}
