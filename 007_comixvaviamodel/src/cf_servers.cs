/*
 * Serializable record tying an int ServerID to an int GameID, with an open time and two bool
 * flags. Every property reads and writes its own backing field, and nothing checks ranges or links
 * one value to another.
 */
using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// cf_servers:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class cf_servers : IModelContext
	{
		#region Model
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 游戏ID
		/// </summary>
		public int GameID
		{
			get { return _GameID; }
			set { _GameID = value; }
		}
		/// <summary>
		/// 服务器ID
		/// </summary>
		public int ServerID
		{
			get { return _ServerID; }
			set { _ServerID = value; }
		}
		/// <summary>
		/// 开服时间
		/// </summary>
		public DateTime StartTime
		{
			// StartTime is DateTime.MinValue until it is assigned.
			get { return _StartTime; }
			set { _StartTime = value; }
		}
		/// <summary>
		/// 可以使用
		/// </summary>
		public bool isStop
		{
			// isStop and isdelete are independent flags that both default to false; setting one
			// never changes the other.
			get { return _isStop; }
			set { _isStop = value; }
		}
		/// <summary>
		/// 是否已经删除(不显示下拉菜单)
		/// </summary>
		public bool isdelete
		{
			get { return _isdelete; }
			set { _isdelete = value; }
		}
		#endregion Model

	}
}
