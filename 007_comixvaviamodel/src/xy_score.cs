/*
 * Serializable record of an int uID with an int score, an int uVip and three spare string slots.
 * Each property reads and writes its own backing field and does no validation.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_score:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_score : IModelContext
	{
		

		#region Model
		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public int uID
		{
			get { return _uID; }
			set { _uID = value; }
		}
		/// <summary>
		/// score is an int, so it holds whole numbers only; arithmetic on it elsewhere follows int
		/// overflow rules.
		/// </summary>
		public int score
		{
			get { return _score; }
			set { _score = value; }
		}
		public int uVip
		{
			get { return _uVip; }
			set { _uVip = value; }
		}
		/// <summary>
		/// string3, string4 and string5 are untyped string slots that stay null until assigned.
		/// </summary>
		public string string3
		{
			get { return _string3; }
			set { _string3 = value; }
		}
		public string string4
		{
			get { return _string4; }
			set { _string4 = value; }
		}
		public string string5
		{
			get { return _string5; }
			set { _string5 = value; }
		}
		#endregion Model

	}
}
