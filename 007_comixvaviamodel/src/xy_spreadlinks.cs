using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_spreadlinks:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_spreadlinks : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// A promotion link tied to a user, game and server.
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 会员UID
		/// </summary>
		public int Userid
		{
			get { return _userid; }
			set { _userid = value; }
		}
		/// <summary>
		/// 推广ID
		/// </summary>
		public int SpreadId
		{
			get { return _spreadId; }
			set { _spreadId = value; }
		}
		/// <summary>
		/// 推广的链接
		/// </summary>
		public string Links
		{
			get { return _links; }
			set { _links = value; }
		}
		/// <summary>
		/// 游戏ID
		/// </summary>
		public int Gameid
		{
			get { return _gameid; }
			set { _gameid = value; }
		}
		/// <summary>
		/// 服务器ID
		/// </summary>
		public int Serverid
		{
			get { return _serverid; }
			set { _serverid = value; }
		}
		/// <summary>
		/// 推广链接名称
		/// </summary>
		public string LinkName
		{
			get { return _linkName; }
			set { _linkName = value; }
		}
		/// <summary>
		/// 是否有效
		/// </summary>
		public bool CanUse
		{
			// CanUse and UserEndTime both limit use; a check needs both.
			get { return _canUse; }
			set { _canUse = value; }
		}
		/// <summary>
		/// 添加时间
		/// </summary>
		public DateTime AddTime
		{
			get { return _addTime; }
			set { _addTime = value; }
		}
		/// <summary>
		/// 用户可使用的最后时间
		/// </summary>
		public DateTime UserEndTime
		{
			// Reads as DateTime.MinValue if unset, which is earlier than any real time.
			get { return _userEndTime; }
			set { _userEndTime = value; }
		}
		#endregion Model
	}
}
