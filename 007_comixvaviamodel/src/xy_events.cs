using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_events:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_events : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// One log entry per event, with a snapshot of server and browser state.
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 类型
		/// </summary>
		public int Type
		{
			get { return _type; }
			set { _type = value; }
		}
		/// <summary>
		/// 标题
		/// </summary>
		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}
		/// <summary>
		/// 详细信息
		/// </summary>
		public string Information
		{
			get { return _information; }
			set { _information = value; }
		}
		/// <summary>
		/// 操作账户
		/// </summary>
		public string AccountId
		{
			// Kept as string despite the name, so it is not a numeric foreign key.
			get { return _accountId; }
			set { _accountId = value; }
		}
		/// <summary>
		/// 操作时间
		/// </summary>
		public DateTime Date
		{
			get { return _date; }
			set { _date = value; }
		}
		/// <summary>
		/// 服务器端的状态STRING文本
		/// </summary>
		public string ServerState
		{
			// Free text captured when logging; not parsed back here.
			get { return _serverState; }
			set { _serverState = value; }
		}
		/// <summary>
		/// 当前浏览器状态
		/// </summary>
		public string BrowserState
		{
			get { return _browserState; }
			set { _browserState = value; }
		}
		#endregion Model

	}
}
