using System;
using com.ixvavia.DB.Interface;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace com.ixvavia.model
{
	/// <summary>
	/// xy_mycard:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public partial class xy_mycard : IModelContext
	{
		#region Model
		/// <summary>
		/// Every accessor forwards to a field declared in another part of this partial class, so
		/// renaming a field means editing both parts.
		/// </summary>
		public int ID
		{
			get { return _iD; }
			set { _iD = value; }
		}
		/// <summary>
		/// 充值卡密
		/// </summary>
		public string Card
		{
			get { return _card; }
			set { _card = value; }
		}
		/// <summary>
		/// 游戏ID
		/// </summary>
		public int GameId
		{
			get { return _gameId; }
			set { _gameId = value; }
		}
		/// <summary>
		/// 服务器ID
		/// </summary>
		public int ServerId
		{
			get { return _serverId; }
			set { _serverId = value; }
		}
		/// <summary>
		/// 充值的类型
		/// </summary>
		public int CardType
		{
			get { return _cardType; }
			set { _cardType = value; }
		}
		/// <summary>
		/// 使用这个充值卡账号ID
		/// </summary>
		public int UserID
		{
			// Plain int; a card not yet used cannot be told apart by null and reads as 0 unless
			// set.
			get { return _userID; }
			set { _userID = value; }
		}
		/// <summary>
		/// 使用时间
		/// </summary>
		public DateTime Time
		{
			// DateTime is a value type, so an unset usage time reads as DateTime.MinValue, not
			// null.
			get { return _time; }
			set { _time = value; }
		}
		/// <summary>
		/// 充值卡 描述
		/// </summary>
		public string CardName
		{
			get { return _CardName; }
			set { _CardName = value; }
		}
		#endregion Model
	}
}
