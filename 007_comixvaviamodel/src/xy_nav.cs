using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_nav:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_nav : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// One navigation entry.
			get { return _ID; }
			set { _ID = value; }
		}
		/// <summary>
		/// 名称
		/// </summary>
		public string Name
		{
			get { return _Name; }
			set { _Name = value; }
		}
		/// <summary>
		/// 备用名称
		/// </summary>
		public string EName
		{
			get { return _EName; }
			set { _EName = value; }
		}
		/// <summary>
		/// URL
		/// </summary>
		public string Url
		{
			get { return _Url; }
			set { _Url = value; }
		}
		/// <summary>
		/// 是否可以使用
		/// </summary>
		public bool IsShow
		{
			// Defaults to false, so a new entry stays hidden until enabled.
			get { return _IsShow; }
			set { _IsShow = value; }
		}
		/// <summary>
		/// 是否通过新窗口方式打开
		/// </summary>
		public bool target
		{
			// True opens the link in a new window.
			get { return _target; }
			set { _target = value; }
		}
		#endregion Model
	}
}
