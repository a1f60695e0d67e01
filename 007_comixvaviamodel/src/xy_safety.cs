using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_safety 安全配置表
	/// </summary>
	[Serializable]
	public partial class xy_safety : IModelContext
	{
		#region Model
		/// <summary>
		/// Backing fields for these properties live in another part of this partial class; each
		/// property only forwards to its field.
		/// </summary>
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 访问的IP地址
		/// </summary>
		public string AccIp
		{
			get { return _accIp; }
			set { _accIp = value; }
		}
		/// <summary>
		/// 最大访问次数
		/// </summary>
		public int RolMax
		{
			// Whatever enforces the access limit reads this count; a value type, so an unset row
			// reads as 0.
			get { return _rolMax; }
			set { _rolMax = value; }
		}
		/// <summary>
		/// 监测方式
		/// </summary>
		public int StopSection
		{
			get { return _stopSection; }
			set { _stopSection = value; }
		}
		/// <summary>
		/// 封杀时间
		/// </summary>
		public long StopSpan
		{
			// Stored as long, not int, so a span larger than int range fits without overflow.
			get { return _stopSpan; }
			set { _stopSpan = value; }
		}
		/// <summary>
		/// 短信内容
		/// </summary>
		public string Msg
		{
			get { return _msg; }
			set { _msg = value; }
		}
		/// <summary>
		/// 接收 短信的手机
		/// </summary>
		public string SendPhones
		{
			// A single string; any splitting into several phones is left to the reader of the
			// field.
			get { return _sendPhones; }
			set { _sendPhones = value; }
		}
		/// <summary>
		/// 接收Email的邮箱
		/// </summary>
		public string SendEmails
		{
			get { return _sendEmails; }
			set { _sendEmails = value; }
		}
		#endregion Model
	}

}
