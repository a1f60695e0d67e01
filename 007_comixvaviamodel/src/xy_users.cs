using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_users:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_users : IModelContext
	{
		#region Model
		/// <summary>
		/// 已删除
		/// </summary>
		public bool isdelete
		{
			// Placed before ID; code that maps by column order must follow this order.
			get { return _isdelete; }
			set { _isdelete = value; }
		}
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 账号
		/// </summary>
		public string Account
		{
			get { return _account; }
			set { _account = value; }
		}
		/// <summary>
		/// 真实姓名
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// 密码
		/// </summary>
		public string Password
		{
			// Holds whatever the caller stores; no hashing is done here.
			get { return _password; }
			set { _password = value; }
		}
		/// <summary>
		/// 会员等级ID
		/// </summary>
		public int Group
		{
			get { return _group; }
			set { _group = value; }
		}
		/// <summary>
		/// 账号状态 0会员 1试玩 2冻结 3主播
		/// </summary>
		public int State
		{
			// Per its description: 0 member, 1 trial, 2 frozen, 3 streamer.
			get { return _state; }
			set { _state = value; }
		}
		/// <summary>
		/// 关联试用账户
		/// </summary>
		public string TestAccount
		{
			get { return _TestAccount; }
			set { _TestAccount = value; }
		}
		/// <summary>
		/// 是否已经绑定手机
		/// </summary>
		public bool IsBind
		{
			// Defaults to false; bound phones live in sms_bindPhone, and nothing here keeps the
			// two in step.
			get { return _IsBind; }
			set { _IsBind = value; }
		}
		#endregion Model
	}
}
