/*
 * Serializable record that pairs an int ID with a key string and a scorearticle string, each
 * passed straight through to its backing field.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_scorearticle:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_scorearticle : IModelContext
	{
		#region Model
		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}
		public string scorearticle
		{
			get { return _scorearticle; }
			set { _scorearticle = value; }
		}
		public string key
		{
			get { return _key; }
			set { _key = value; }
		}
		#endregion Model

	}
}
