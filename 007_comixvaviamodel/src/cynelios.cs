using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// 服务器表
	/// </summary>
	[Serializable]
	public partial class cynelios : IModelContext
	{
		#region Model
		/// <summary>
		/// Accessors forward to fields declared in another part of this partial class.
		/// </summary>
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 服务器名称
		/// </summary>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		/// <summary>
		/// 服务器游戏ID
		/// </summary>
		public int GameId
		{
			get { return _gameId; }
			set { _gameId = value; }
		}
		/// <summary>
		/// 是否为分组名
		/// </summary>
		public bool ShowGroup
		{
			// A row flagged true stands for a group heading rather than a playable server, per the
			// field's own description.
			get { return _showGroup; }
			set { _showGroup = value; }
		}
		/// <summary>
		/// 服务器开放号码
		/// </summary>
		public string ServerNumber
		{
			// Kept as string, so leading zeros or non-digit characters survive.
			get { return _serverNumber; }
			set { _serverNumber = value; }
		}
		/// <summary>
		/// 服务器会员注册号码
		/// </summary>
		public string ServerNumber2
		{
			// Separate from ServerNumber; the two are never derived from each other here.
			get { return _serverNumber2; }
			set { _serverNumber2 = value; }
		}
		/// <summary>
		/// 开服时间
		/// </summary>
		public DateTime StartDate
		{
			// Unset, this reads as DateTime.MinValue.
			get { return _startDate; }
			set { _startDate = value; }
		}
		/// <summary>
		/// 服务器线路
		/// </summary>
		public string Circuit
		{
			get { return _circuit; }
			set { _circuit = value; }
		}
		/// <summary>
		/// 当前服务器状态
		/// </summary>
		public string State
		{
			// Free text rather than an enum, so callers must agree on the exact strings.
			get { return _state; }
			set { _state = value; }
		}
		/// <summary>
		/// 是否正常收费
		/// </summary>
		public bool OnPay
		{
			// A bool defaults to false, so a new server counts as not billing until this is set.
			get { return _onPay; }
			set { _onPay = value; }
		}
		/// <summary>
		/// 是否被删除
		/// </summary>
		public bool IsDelete
		{
			// Deletion is a flag only; the row stays, and listings must filter on it themselves.
			get { return _isDelete; }
			set { _isDelete = value; }
		}
		/// <summary>
		/// 创建日期
		/// </summary>
		public DateTime CreateDate
		{
			get { return _createDate; }
			set { _createDate = value; }
		}
		/// <summary>
		/// 服务器在线图片1
		/// </summary>
		public string Img1
		{
			// Ten fixed image slots, Img1 to Img10; adding an eleventh needs a new property and
			// column, not a list.
			get { return _img1; }
			set { _img1 = value; }
		}
		/// <summary>
		/// 服务器在线图片2
		/// </summary>
		public string Img2
		{
			get { return _img2; }
			set { _img2 = value; }
		}
		/// <summary>
		/// 服务器在线图片3
		/// </summary>
		public string Img3
		{
			get { return _img3; }
			set { _img3 = value; }
		}
		/// <summary>
		/// 服务器在线图片4
		/// </summary>
		public string Img4
		{
			get { return _img4; }
			set { _img4 = value; }
		}
		/// <summary>
		/// 服务器在线图片5
		/// </summary>
		public string Img5
		{
			get { return _img5; }
			set { _img5 = value; }
		}
		/// <summary>
		/// 服务器在线图片6
		/// </summary>
		public string Img6
		{
			get { return _img6; }
			set { _img6 = value; }
		}
		/// <summary>
		/// 服务器在线图片7
		/// </summary>
		public string Img7
		{
			get { return _img7; }
			set { _img7 = value; }
		}
		/// <summary>
		/// 服务器在线图片8
		/// </summary>
		public string Img8
		{
			get { return _img8; }
			set { _img8 = value; }
		}
		/// <summary>
		/// 服务器在线图片9
		/// </summary>
		public string Img9
		{
			get { return _img9; }
			set { _img9 = value; }
		}
		/// <summary>
		/// 服务器在线图片10
		/// </summary>
		public string Img10
		{
			get { return _img10; }
			set { _img10 = value; }
		}
		#endregion Model

	}
}
