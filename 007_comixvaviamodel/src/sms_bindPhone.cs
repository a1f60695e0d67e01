/*
 * Serializable record that links an int UID to a Phone string and the time of binding, all as
 * plain get/set properties with no validation.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// sms_bindPhone:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class sms_bindPhone : IModelContext
	{
		#region Model
		public int ID
		{
			get { return _id; }
			set { _id = value; }
		}
		public int UID
		{
			get { return _UID; }
			set { _UID = value; }
		}
		/// <summary>
		/// BindTime reads DateTime.MinValue if it was never assigned.
		/// </summary>
		public DateTime BindTime
		{
			get { return _BindTime; }
			set { _BindTime = value; }
		}
		public string Phone
		{
			get { return _Phone; }
			set { _Phone = value; }
		}
		#endregion Model

	}
}
