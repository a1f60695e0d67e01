using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_appeal 申诉表
	/// </summary>
	[Serializable]
	public partial class xy_appeal : IModelContext
	{
		#region Model
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			// Accessors forward to fields declared in another part of this partial class.
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public int Uid
		{
			get { return _uid; }
			set { _uid = value; }
		}
		/// <summary>
		/// 会员账号
		/// </summary>
		public string account
		{
			get { return _account; }
			set { _account = value; }
		}
		/// <summary>
		/// 图片1
		/// </summary>
		public string img1
		{
			// Six fixed screenshot slots; an empty slot reads as null rather than being left out.
			get { return _img1; }
			set { _img1 = value; }
		}
		/// <summary>
		/// 图片2
		/// </summary>
		public string img2
		{
			get { return _img2; }
			set { _img2 = value; }
		}
		/// <summary>
		/// 图片3
		/// </summary>
		public string img3
		{
			get { return _img3; }
			set { _img3 = value; }
		}
		/// <summary>
		/// 图片4
		/// </summary>
		public string img4
		{
			get { return _img4; }
			set { _img4 = value; }
		}
		/// <summary>
		/// 图片5
		/// </summary>
		public string img5
		{
			get { return _img5; }
			set { _img5 = value; }
		}
		/// <summary>
		/// 图片6
		/// </summary>
		public string img6
		{
			get { return _img6; }
			set { _img6 = value; }
		}
		/// <summary>
		/// 游戏ID
		/// </summary>
		public int gameid
		{
			// A numeric game id, while the server is kept by name, not by id, so a renamed server
			// no longer matches older appeals.
			get { return _gameid; }
			set { _gameid = value; }
		}
		/// <summary>
		/// 游戏服务器
		/// </summary>
		public string serverName
		{
			get { return _serverName; }
			set { _serverName = value; }
		}
		/// <summary>
		/// 角色名字
		/// </summary>
		public string uname
		{
			get { return _uname; }
			set { _uname = value; }
		}
		/// <summary>
		/// 角色职业
		/// </summary>
		public string ujob
		{
			get { return _ujob; }
			set { _ujob = value; }
		}
		/// <summary>
		/// 游戏等级
		/// </summary>
		public string ulive
		{
			// Level stored as string, so numeric sorting or comparison needs parsing first.
			get { return _ulive; }
			set { _ulive = value; }
		}
		/// <summary>
		/// 申诉类型
		/// </summary>
		public string ptype
		{
			get { return _ptype; }
			set { _ptype = value; }
		}
		/// <summary>
		/// 记得注册人姓名
		/// </summary>
		public string regname
		{
			get { return _regname; }
			set { _regname = value; }
		}
		/// <summary>
		/// 记得注册的身份证
		/// </summary>
		public string regnumber
		{
			// Identity number kept as string; keep it that way so leading zeros and any trailing
			// letter are not lost.
			get { return _regnumber; }
			set { _regnumber = value; }
		}
		/// <summary>
		/// 记得时间
		/// </summary>
		public DateTime date
		{
			// The date the member recalls, as entered, not when the appeal was filed; AddTime
			// holds that.
			get { return _date; }
			set { _date = value; }
		}
		/// <summary>
		/// 联系人姓名
		/// </summary>
		public string callName
		{
			get { return _callName; }
			set { _callName = value; }
		}
		/// <summary>
		/// 联系人电话
		/// </summary>
		public string callPhone
		{
			get { return _callPhone; }
			set { _callPhone = value; }
		}
		/// <summary>
		/// 联系人邮箱
		/// </summary>
		public string callEmail
		{
			get { return _callEmail; }
			set { _callEmail = value; }
		}
		/// <summary>
		/// QQ
		/// </summary>
		public string callQQ
		{
			get { return _callQQ; }
			set { _callQQ = value; }
		}
		/// <summary>
		/// 申诉详细
		/// </summary>
		public string bigInfo
		{
			get { return _bigInfo; }
			set { _bigInfo = value; }
		}
		/// <summary>
		/// 申诉时间
		/// </summary>
		public DateTime AddTime
		{
			get { return _addTime; }
			set { _addTime = value; }
		}
		/// <summary>
		/// 处理状态
		/// </summary>
		public string offstate
		{
			// Text status, kept alongside the bool OnOver and the int OnState; all three are set
			// apart and nothing here keeps them consistent.
			get { return _offstate; }
			set { _offstate = value; }
		}
		/// <summary>
		/// 处理时间
		/// </summary>
		public DateTime offdate
		{
			// Reads as DateTime.MinValue until the appeal is handled.
			get { return _offdate; }
			set { _offdate = value; }
		}
		/// <summary>
		/// 处理人
		/// </summary>
		public string offuser
		{
			get { return _offuser; }
			set { _offuser = value; }
		}
		/// <summary>
		/// 奖励时间
		/// </summary>
		public int reward
		{
			// Despite the described meaning of a time, the value is an int with no unit shown
			// here.
			get { return _reward; }
			set { _reward = value; }
		}
		/// <summary>
		/// 回复内容
		/// </summary>
		public string HuiFu
		{
			get { return _HuiFu; }
			set { _HuiFu = value; }
		}
		/// <summary>
		/// 是否已处理
		/// </summary>
		public bool OnOver
		{
			// A bool defaults to false, so new appeals start out unhandled.
			get { return _OnOver; }
			set { _OnOver = value; }
		}
		/// <summary>
		/// 处理结果
		/// </summary>
		public int OnState
		{
			get { return _OnState; }
			set { _OnState = value; }
		}
		#endregion Model

	}
}
