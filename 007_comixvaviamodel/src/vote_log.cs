/*
 * Serializable record of a user ID, an account string, two address strings and a timestamp; each
 * property passes straight through to its own backing field.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// vote_log:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class vote_log : IModelContext
	{
		#region Model
		public int ID
		{
			get { return _ID; }
			set { _ID = value; }
		}
		public int UId
		{
			get { return _UId; }
			set { _UId = value; }
		}
		/// <summary>
		/// IP and IpAdd are stored separately, so setting one leaves the other unchanged.
		/// </summary>
		public string IP
		{
			get { return _IP; }
			set { _IP = value; }
		}
		public string IpAdd
		{
			get { return _IpAdd; }
			set { _IpAdd = value; }
		}
		public string Account
		{
			get { return _Account; }
			set { _Account = value; }
		}
		public DateTime Time
		{
			get { return _Time; }
			set { _Time = value; }
		}
		#endregion Model

	}
}
