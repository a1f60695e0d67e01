/*
 * Serializable record of auto-properties for an Account, its Pwd, an AccPid, a SignMessage and an
 * Isbound flag. The class is not partial, so all storage is generated for these properties.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_AccountPassword:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_AccountPassword : IModelContext
	{
		#region Model
		public int ID
		{
			get;set;
		}
		public string SignMessage
		{
			get;set;
		}
		public string AccPid
		{
			get;set;
		}
		public string Pwd
		{
			get;set;
		}
		public string Account
		{
			get;set;
		}
		public bool Isbound
		{
			get;set;
		}
		#endregion Model

	}
}
