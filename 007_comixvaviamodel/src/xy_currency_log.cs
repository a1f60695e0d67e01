/*
 * Serializable log row of a user ID, a decimal Currency amount, an Approach reason string and a
 * Date. Each property reads and writes its own backing field, with no checks on sign or range.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_currency_log:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_currency_log : IModelContext
	{
		#region Model
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 会员ID
		/// </summary>
		public int Userid
		{
			get { return _userid; }
			set { _userid = value; }
		}
		/// <summary>
		/// 消费游戏币数
		/// </summary>
		public decimal Currency
		{
			get { return _currency; }
			set { _currency = value; }
		}
		/// <summary>
		/// 什么原因
		/// </summary>
		public string Approach
		{
			get { return _approach; }
			set { _approach = value; }
		}
		/// <summary>
		/// 消费时间
		/// </summary>
		public DateTime Date
		{
			get { return _date; }
			set { _date = value; }
		}
		#endregion Model
	}
}
