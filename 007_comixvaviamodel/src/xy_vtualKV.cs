using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_VtualKV:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_VtualKV : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// Generic key-value store grouped by pID.
			get { return _ID; }
			set { _ID = value; }
		}
		/// <summary>
		/// 服务器游戏ID
		/// </summary>
		public int pID
		{
			get { return _pID; }
			set { _pID = value; }
		}
		/// <summary>
		/// KEY
		/// </summary>
		public string Key
		{
			// Key and Values are free strings; nothing here forces a key to be unique within a
			// pID.
			get { return _Key; }
			set { _Key = value; }
		}
		/// <summary>
		/// VALUES
		/// </summary>
		public string Values
		{
			get { return _Values; }
			set { _Values = value; }
		}
		#endregion Model

	}
}
