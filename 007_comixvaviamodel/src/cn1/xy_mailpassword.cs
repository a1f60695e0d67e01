/*
 * Serializable record holding an int ID, a long uid, a links string, a send time, two key strings
 * and two flags. ID goes through the _iD field, while every other member is an auto-property with
 * its own storage.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model.cn1
{
	/// <summary>
	/// xy_mailpassword:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_mailpassword : IModelContext
	{
		#region Model
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// uid is a long, so it can hold values beyond the int range that ID uses.
		/// </summary>
		public long uid
		{
			get;set;
		}
		public string links
		{
			get;set;
		}
		public DateTime sendTime
		{
			get;set;
		}
		public bool used
		{
			get;set;
		}
		public string key1
		{
			get;set;
		}
		public string key2
		{
			get;set;
		}
		public bool navthis
		{
			get;set;
		}
		#endregion Model

	}
}
