/*
 * Serializable record that pairs a row ID with an int merchant number and a payment type string;
 * each property reads and writes its own backing field with no checks or conversion.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// cf_paytype:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class cf_paytype : IModelContext
	{
		#region Model
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 商户编号
		/// </summary>
		public int MacId
		{
			// MacId is stored in _uid, so it holds whatever was last assigned, or 0 if never set.
			get { return _uid; }
			set { _uid = value; }
		}
		/// <summary>
		/// 支付类型
		/// </summary>
		public string PayType
		{
			get { return _pErrorPage; }
			set { _pErrorPage = value; }
		}
		#endregion Model

	}
}
