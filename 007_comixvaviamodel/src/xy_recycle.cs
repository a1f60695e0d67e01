using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_recycle:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_recycle : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// A deleted record's type and id, so it can be found again.
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 类型
		/// </summary>
		public int Type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// DataId
		/// </summary>
		public int DataId
		{
			// Only an id; Type is needed to know which table it points to.
			get { return _dataId; }
			set { _dataId = value; }
		}
		/// <summary>
		/// 添加时间
		/// </summary>
		public DateTime Date
		{
			get { return _date; }
			set { _date = value; }
		}
		/// <summary>
		/// 相关信息
		/// </summary>
		public string Information
		{
			get { return _information; }
			set { _information = value; }
		}
		/// <summary>
		/// 删除会员账号
		/// </summary>
		public string Account
		{
			// The account that did the deletion, kept as text.
			get { return _account; }
			set { _account = value; }
		}
		#endregion Model

	}
}
