/*
 * Defines plain record classes, each implementing IModelContext and pairing one private backing
 * field with one public get/set property, with no methods, validation or computed values. Data
 * moves only through the setters and getters: a caller builds an instance with the empty
 * constructor, assigns properties in any order, and reads the same values back, since no property
 * reads or writes another's field. No state is shared between classes or instances, and no class
 * refers to another. Unset members keep CLR defaults: 0 for numbers, false for bools, null for
 * strings and DateTime.MinValue for dates. All but xcp_error, vote_slides and xy_pCategory carry
 * [Serializable].
 */
using System;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// tg_neichong:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class tg_neichong : IModelContext
    {
        /// <summary>
        /// The empty constructor sets nothing, so a new tg_neichong has Name and Moshi null and all
        /// four decimal amounts at 0m until a caller assigns them.
        /// </summary>
        public tg_neichong()
        { }
		#region Model
		/// <summary>
		/// Under [Serializable], the runtime's binary serialization writes these private fields by
		/// name, so renaming a backing field such as _iD changes the serialized form even though
		/// the public property keeps its name.
		/// </summary>
		private int _iD;
		private string _name;
		/// <summary>
		/// Held as a string even though the summary on Moshi lists numeric codes, so any comparison
		/// must be against text such as "1", not the int 1, and nothing here rejects other values.
		/// </summary>
		private string _moshi;
		/// <summary>
		/// Being decimal, the value keeps base-10 fractions exact: 0.1m + 0.2m equals 0.3m, where
		/// the same sum in double would not compare equal to 0.3.
		/// </summary>
		private decimal _dixin;
		/// <summary>
		/// An int rather than a bool, so the setter accepts any int; a test written as Zhuce == 1
		/// and one written as Zhuce != 0 disagree for a stored value of 2.
		/// </summary>
		private int _zhuce;
		private decimal _chongzhi;
		/// <summary>
		/// Chongzhi, Chongzhik and Zhucek are three independent decimals; setting one never changes
		/// the other two, and nothing here requires them to be non-negative.
		/// </summary>
		private decimal _chongzhik;
		private decimal _zhucek;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 内冲名称
		/// </summary>
		public string Name
		{
			set{ _name=value;}
			get{return _name;}
		}
		/// <summary>
		/// 模式 1表示VIP 2表示非VIP
		/// </summary>
		public string Moshi
		{
			set{ _moshi=value;}
			get{return _moshi;}
		}
		/// <summary>
		/// 处理底薪 交易号 乘以此值 并显示到游戏里
		/// </summary>
		public decimal Dixin
		{
			set{ _dixin=value;}
			get{return _dixin;}
		}
		/// <summary>
		/// 是否需注册
		/// </summary>
		public int Zhuce
		{
			set{ _zhuce=value;}
			get{return _zhuce;}
		}
		/// <summary>
		/// 元宝
		/// </summary>
		public decimal Chongzhi
		{
			set{ _chongzhi=value;}
			get{return _chongzhi;}
		}
		/// <summary>
		/// 书币
		/// </summary>
		public decimal Chongzhik
		{
			set{ _chongzhik=value;}
			get{return _chongzhik;}
		}
		/// <summary>
		/// 赠送
		/// </summary>
		public decimal Zhucek
		{
			set{ _zhucek=value;}
			get{return _zhucek;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_cards:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_cards : IModelContext
	{
		/// <summary>
		/// A new xy_cards starts with IsReceive false and CardId 0L, so a freshly built instance
		/// reads as not received until the flag is set.
		/// </summary>
		public xy_cards()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// CardId is long while ID is int; a value such as 2147483648L fits here but an unchecked
		/// (int) cast of it yields -2147483648, so copying CardId into an int needs a range check.
		/// </summary>
		private long _cardId;
		private string _cardInfo;
		/// <summary>
		/// Plain bool with no third state, so "unknown" cannot be told apart from false on this
		/// object.
		/// </summary>
		private bool _isReceive;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 卡卷ID
		/// </summary>
		public long CardId
		{
			set{ _cardId=value;}
			get{return _cardId;}
		}
		/// <summary>
		/// 卡号
		/// </summary>
		public string CardInfo
		{
			set{ _cardInfo=value;}
			get{return _cardInfo;}
		}
		/// <summary>
		/// 是否已领取
		/// </summary>
		public bool IsReceive
		{
			set{ _isReceive=value;}
			get{return _isReceive;}
		}
		#endregion Model

	}
    /// <summary>
    /// xcp_error:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    public class xcp_error : IModelContext
    {
        /// <summary>
        /// Unlike most classes in this namespace it lacks [Serializable], so the runtime's binary
        /// serialization throws SerializationException for it, while serializers that read only
        /// public properties, such as XmlSerializer, are unaffected.
        /// </summary>
        public xcp_error()
        { }

        #region Model
        private int _ID;
        private string _msg;
        /// <summary>
        /// Until dtime is assigned it holds DateTime.MinValue with Kind Unspecified, which can be
        /// told apart from a real timestamp only by comparing against that value.
        /// </summary>
        private DateTime _dtime;
        private string _parms;
        /// <summary>
        /// endoff starts false and is never set by this class itself; only callers change it.
        /// </summary>
        private bool _endoff;
        private string _etype;
        /// <summary>
        /// The field is _spid but the property is spID, so any lookup of members by name with
        /// case-sensitive matching must use the property's exact casing.
        /// </summary>
        private int _spid;
        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        public string msg
        {
            set { _msg = value; }
            get { return _msg; }
        }
        public DateTime dtime
        {
            set { _dtime = value; }
            get { return _dtime; }
        }
        public string parms
        {
            set { _parms = value; }
            get { return _parms; }
        }
        public bool endoff
        {
            set { _endoff = value; }
            get { return _endoff; }
        }
        public string Etype
        {
            set { _etype = value; }
            get { return _etype; }
        }
        public int spID
        {
            set { _spid = value; }
            get { return _spid; }
        }
        #endregion Model

    }
	/// <summary>
	/// vote_slides:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	public class vote_slides : IModelContext
	{
		/// <summary>
		/// Also lacks [Serializable], like xcp_error; apart from ID, every member is a string that
		/// stays null until assigned.
		/// </summary>
		public vote_slides()
		{}
		#region Model
		private int _ID;
		private string _Alt;
		private string _Title;
		/// <summary>
		/// Href and Url are separate strings with no check that either is a well-formed URI; an
		/// empty string and null are both accepted and kept as given.
		/// </summary>
		private string _Href;
		private string _Url;
		public int ID
		{
			set{ _ID=value;}
			get{return _ID;}
		}
		public string Alt
		{
			set{ _Alt=value;}
			get{return _Alt;}
		}
		public string Title
		{
			set{ _Title=value;}
			get{return _Title;}
		}
		public string Href
		{
			set{ _Href=value;}
			get{return _Href;}
		}
		public string Url
		{
			set{ _Url=value;}
			get{return _Url;}
		}
		#endregion Model

	}
	/// <summary>
	/// cf_usersign:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class cf_usersign : IModelContext
	{
		/// <summary>
		/// A new cf_usersign has uid 0 and every string member null, so code reading bankNo or
		/// alipayAcc must allow for null on rows where they were never filled.
		/// </summary>
		public cf_usersign()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// ID and uid are independent ints; assigning one never updates the other, so an object can
		/// carry a row ID with uid still 0.
		/// </summary>
		private int _uid;
		/// <summary>
		/// loginKEY and payKEY are returned exactly as assigned; this class does no transformation,
		/// comparison or length check on them.
		/// </summary>
		private string _loginKEY;
		private string _payKEY;
		private string _phone;
		private string _qQ;
		private string _email;
		/// <summary>
		/// Bank details are strings, so account numbers keep leading zeros and any length; a
		/// numeric type would turn "0012" into 12.
		/// </summary>
		private string _bankNo;
		private string _bankAdr;
		private string _bankUser;
		private string _alipayAcc;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 账户ID
		/// </summary>
		public int uid
		{
			set{ _uid=value;}
			get{return _uid;}
		}
		/// <summary>
		/// 登录密钥
		/// </summary>
		public string loginKEY
		{
			set{ _loginKEY=value;}
			get{return _loginKEY;}
		}
		/// <summary>
		/// 支付密钥
		/// </summary>
		public string payKEY
		{
			set{ _payKEY=value;}
			get{return _payKEY;}
		}
		public string phone
		{
			set{ _phone=value;}
			get{return _phone;}
		}
		public string QQ
		{
			set{ _qQ=value;}
			get{return _qQ;}
		}
		public string email
		{
			set{ _email=value;}
			get{return _email;}
		}
		public string bankNo
		{
			set{ _bankNo=value;}
			get{return _bankNo;}
		}
		public string bankAdr
		{
			set{ _bankAdr=value;}
			get{return _bankAdr;}
		}
		public string bankUser
		{
			set{ _bankUser=value;}
			get{return _bankUser;}
		}
		public string alipayAcc
		{
			set{ _alipayAcc=value;}
			get{return _alipayAcc;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_UCenter:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_UCenter : IModelContext
	{
		/// <summary>
		/// Holds a pairing of two string identifiers alongside its own int ID; the constructor
		/// leaves both strings null.
		/// </summary>
		public xy_UCenter()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// Because UC_uid and XY_account are strings, == between them is ordinal and
		/// case-sensitive, so "Abc" and "abc" count as different values.
		/// </summary>
		private string _UC_uid;
		private string _XY_account;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// UC用户
		/// </summary>
		public string UC_uid
		{
			set{ _UC_uid=value;}
			get{return _UC_uid;}
		}
		/// <summary>
		/// XY用户
		/// </summary>
		public string XY_account
		{
			set{ _XY_account=value;}
			get{return _XY_account;}
		}
		#endregion Model

	}
	
	/// <summary>
	/// xy_pCategory:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	public class xy_pCategory : IModelContext
	{
		/// <summary>
		/// Like xcp_error and vote_slides, this class lacks [Serializable], so binary serialization
		/// of it fails at run time.
		/// </summary>
		public xy_pCategory()
		{}
		#region Model
		private int _ID;
		private string _pCategoryName;
		/// <summary>
		/// Nothing here checks that ParentID names an existing ID or differs from this object's own
		/// ID; a value of 0 is also what an unset ParentID reads as.
		/// </summary>
		private int _ParentID;
		private DateTime _addTime;
		private string _introduce;
		/// <summary>
		/// isdelete starts false, so a newly built category reads as not deleted until a caller
		/// sets the flag.
		/// </summary>
		private bool _isdelete;
		/// <summary>
		/// about1 and about2 are free-form strings with no format imposed by this class.
		/// </summary>
		private string _about1;
		private string _about2;
		/// <summary>
		/// id
		/// </summary>
		public int ID
		{
			set{ _ID=value;}
			get{return _ID;}
		}
		public string pCategoryName
		{
			set{ _pCategoryName=value;}
			get{return _pCategoryName;}
		}
		/// <summary>
		/// 无限级分类
		/// </summary>
		public int ParentID
		{
			set{ _ParentID=value;}
			get{return _ParentID;}
		}
		public DateTime addTime
		{
			set{ _addTime=value;}
			get{return _addTime;}
		}
		public string introduce
		{
			set{ _introduce=value;}
			get{return _introduce;}
		}
		public bool isdelete
		{
			set{ _isdelete=value;}
			get{return _isdelete;}
		}
		/// <summary>
		/// 多功能1
		/// </summary>
		public string about1
		{
			set{ _about1=value;}
			get{return _about1;}
		}
		/// <summary>
		/// 多功能2
		/// </summary>
		public string about2
		{
			set{ _about2=value;}
			get{return _about2;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_orderlog:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_orderlog : IModelContext
	{
		/// <summary>
		/// A new xy_orderlog has OrderId, PayType and UserId all 0, which cannot be told apart from
		/// real zero values.
		/// </summary>
		public xy_orderlog()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// OrderId is an int here, while xy_SpreadMoneyRelation.OrderId is a string, so moving a
		/// value between them needs ToString or int.Parse, and int.Parse throws FormatException on
		/// non-numeric text.
		/// </summary>
		private int _orderId;
		private int _payType;
		/// <summary>
		/// PayMoney is decimal, so an amount such as 19.99m is held exactly; converting it to
		/// double or int loses that exactness or the fraction.
		/// </summary>
		private decimal _payMoney;
		private int _userId;
		private DateTime _logTime;
		private string _logIp;
		/// <summary>
		/// The property name LogStaus must be used as spelled wherever it is referenced by name.
		/// </summary>
		private string _logStaus;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 订单ID
		/// </summary>
		public int OrderId
		{
			set{ _orderId=value;}
			get{return _orderId;}
		}
		/// <summary>
		/// 支付方式ID
		/// </summary>
		public int PayType
		{
			set{ _payType=value;}
			get{return _payType;}
		}
		/// <summary>
		/// 支付金额
		/// </summary>
		public decimal PayMoney
		{
			set{ _payMoney=value;}
			get{return _payMoney;}
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public int UserId
		{
			set{ _userId=value;}
			get{return _userId;}
		}
		/// <summary>
		/// 日志时间
		/// </summary>
		public DateTime LogTime
		{
			set{ _logTime=value;}
			get{return _logTime;}
		}
		/// <summary>
		/// 日志IP
		/// </summary>
		public string LogIp
		{
			set{ _logIp=value;}
			get{return _logIp;}
		}
		/// <summary>
		/// 日志状态
		/// </summary>
		public string LogStaus
		{
			set{ _logStaus=value;}
			get{return _logStaus;}
		}
		#endregion Model

	}
	
	/// <summary>
    /// vote_photos:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class vote_photos : IModelContext
    {
        /// <summary>
        /// A new vote_photos has Time at DateTime.MinValue and Account, Name and ImgUrl null.
        /// </summary>
        public vote_photos()
        { }
        #region Model
        private int _ID;
        private string _Account;
        private string _Name;
        private DateTime _Time;
        /// <summary>
        /// ImgUrl is an unchecked string; the class accepts any text, including relative paths or
        /// an empty string.
        /// </summary>
        private string _ImgUrl;
        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        public string Account
        {
            set { _Account = value; }
            get { return _Account; }
        }
        public string Name
        {
            set { _Name = value; }
            get { return _Name; }
        }
        public DateTime Time
        {
            set { _Time = value; }
            get { return _Time; }
        }
        public string ImgUrl
        {
            set { _ImgUrl = value; }
            get { return _ImgUrl; }
        }
        #endregion Model

    }
    /// <summary>
	/// xy_official_slideimg:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_official_slideimg : IModelContext
	{
		/// <summary>
		/// Holds one image entry tied to an int OfficialId; the constructor leaves OfficialId 0 and
		/// the three strings null.
		/// </summary>
		public xy_official_slideimg()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// OfficialId is only an int field; nothing here confirms it matches any other record's ID.
		/// </summary>
		private int _officialId;
		private string _official_src;
		private string _official_href;
		private string _official_title;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 官方ID
		/// </summary>
		public int OfficialId
		{
			set{ _officialId=value;}
			get{return _officialId;}
		}
		/// <summary>
		/// 图片
		/// </summary>
		public string Official_src
		{
			set{ _official_src=value;}
			get{return _official_src;}
		}
		/// <summary>
		/// 链接
		/// </summary>
		public string Official_href
		{
			set{ _official_href=value;}
			get{return _official_href;}
		}
		/// <summary>
		/// 标题
		/// </summary>
		public string Official_title
		{
			set{ _official_title=value;}
			get{return _official_title;}
		}
		#endregion Model

	}
    /// <summary>
    /// bbs_ft:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class bbs_ft : IModelContext
    {
        /// <summary>
        /// A new bbs_ft has Userid, IsZD, IsTJ and bk at 0 and datetime at DateTime.MinValue.
        /// </summary>
        public bbs_ft()
        { }
        #region Model
        private int _iD;
        private int _Userid;
        private string _Title;
        private string _Content;
        /// <summary>
        /// IsZD and IsTJ are ints, not bools, so any value is accepted; IsZD == 1 and IsZD != 0
        /// give different answers for a stored 2.
        /// </summary>
        private int _IsZD;
        private int _IsTJ;
        /// <summary>
        /// The lowercase property name datetime does not clash with the DateTime type because C#
        /// names are case-sensitive.
        /// </summary>
        private DateTime _datetime;
        /// <summary>
        /// bk is a bare int with no range check; negative values are stored as given.
        /// </summary>
        private int _bk;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            set { _iD = value; }
            get { return _iD; }
        }
        /// <summary>
        /// 发帖人ID
        /// </summary>
        public int Userid
        {
            set { _Userid = value; }
            get { return _Userid; }
        }
        /// <summary>
        /// 帖子标题
        /// </summary>
        public string Title
        {
            set { _Title = value; }
            get { return _Title; }
        }
        /// <summary>
        /// 帖子内容
        /// </summary>
        public string Content
        {
            set { _Content = value; }
            get { return _Content; }
        }
        /// <summary>
        /// 是否置顶
        /// </summary>
        public int IsZD
        {
            set { _IsZD = value; }
            get { return _IsZD; }
        }
        /// <summary>
        /// 是否推荐
        /// </summary>
        public int IsTJ
        {
            set { _IsTJ = value; }
            get { return _IsTJ; }
        }
        /// <summary>
        /// 发帖时间
        /// </summary>
        public DateTime datetime
        {
            set { _datetime = value; }
            get { return _datetime; }
        }
        /// <summary>
        /// 类型
        /// </summary>
        public int bk
        {
            set { _bk = value; }
            get { return _bk; }
        }
        #endregion Model

    }
	/// <summary>
	/// xy_common_district:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_common_district : IModelContext
	{
		/// <summary>
		/// A new xy_common_district has level, usetype and upid at 0 and name null.
		/// </summary>
		public xy_common_district()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// level, usetype and upid are independent ints; the class does not check that upid refers
		/// to another district's ID or that level falls in any range.
		/// </summary>
		private int _level;
		private int _usetype;
		private int _upid;
		/// <summary>
		/// name is held exactly as set, with no trimming or case change.
		/// </summary>
		private string _name;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// level
		/// </summary>
		public int level
		{
			set{ _level=value;}
			get{return _level;}
		}
		/// <summary>
		/// usetype
		/// </summary>
		public int usetype
		{
			set{ _usetype=value;}
			get{return _usetype;}
		}
		/// <summary>
		/// upid
		/// </summary>
		public int upid
		{
			set{ _upid=value;}
			get{return _upid;}
		}
		/// <summary>
		/// 名称
		/// </summary>
		public string name
		{
			set{ _name=value;}
			get{return _name;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_useronline:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_useronline : IModelContext
	{
		/// <summary>
		/// A new xy_useronline has ID and AccessCount at 0L, stayTime 0 and every string null.
		/// </summary>
		public xy_useronline()
		{}
		#region Model
		/// <summary>
		/// ID is long rather than int, reaching 9,223,372,036,854,775,807 instead of 2,147,483,647;
		/// storing it in an int-typed variable needs an explicit, possibly narrowing, cast.
		/// </summary>
		private long _iD;
		private int _userId;
		/// <summary>
		/// AccessCount is long while stayTime is int, so the two cannot be swapped without a cast
		/// in one direction.
		/// </summary>
		private long _accessCount;
		private string _pages;
		private DateTime _accessTime;
		private int _stayTime;
		private string _ip;
		private string _basePage;
        /// <summary>
        /// The backing field _orterInfo is exposed as OrterInfo and holds whatever text is
        /// assigned, with no length limit here.
        /// </summary>
        private string _orterInfo;
		/// <summary>
		/// ID
		/// </summary>
		public long ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public int UserId
		{
			set{ _userId=value;}
			get{return _userId;}
		}
		/// <summary>
		/// 访问次数
		/// </summary>
		public long AccessCount
		{
			set{ _accessCount=value;}
			get{return _accessCount;}
		}
		/// <summary>
		/// 访问URL
		/// </summary>
		public string Pages
		{
			set{ _pages=value;}
			get{return _pages;}
		}
		/// <summary>
		/// 访问时间
		/// </summary>
		public DateTime AccessTime
		{
			set{ _accessTime=value;}
			get{return _accessTime;}
		}
		/// <summary>
		/// 停留时间
		/// </summary>
		public int stayTime
		{
			set{ _stayTime=value;}
			get{return _stayTime;}
		}
		/// <summary>
		/// IP地址
		/// </summary>
		public string Ip
		{
			set{ _ip=value;}
			get{return _ip;}
		}
		/// <summary>
		/// 基础URL
		/// </summary>
		public string BasePage
		{
			set{ _basePage=value;}
			get{return _basePage;}
		}
		/// <summary>
		/// 用户AgentInfo
		/// </summary>
        public string OrterInfo
		{
			set{ _orterInfo=value;}
			get{return _orterInfo;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_slides:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_slides : IModelContext
	{
		/// <summary>
		/// A new xy_slides has Width, Height and sIndex at 0 and all eleven string members null.
		/// </summary>
		public xy_slides()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// Url, Url2 and Url3 and the matching Href properties are six unrelated strings; nothing
		/// ties Url2 to Href2 or requires either to be set.
		/// </summary>
		private string _url;
		private string _url2;
		private string _url3;
		private string _href;
		private string _href2;
		private string _href3;
		/// <summary>
		/// Width and Height are ints with no lower bound, so 0 or a negative value is kept as
		/// given.
		/// </summary>
		private int _width;
		private int _height;
		private string _alt;
		private string _title;
		/// <summary>
		/// Html holds raw markup text; this class applies no encoding or escaping to it.
		/// </summary>
		private string _html;
		private string _page;
		/// <summary>
		/// sIndex is a plain int; two slides may carry the same value, since nothing here keeps it
		/// unique.
		/// </summary>
		private int _sIndex;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 图片
		/// </summary>
		public string Url
		{
			set{ _url=value;}
			get{return _url;}
		}
		/// <summary>
		/// 图片2
		/// </summary>
		public string Url2
		{
			set{ _url2=value;}
			get{return _url2;}
		}
		/// <summary>
		/// 图片3
		/// </summary>
		public string Url3
		{
			set{ _url3=value;}
			get{return _url3;}
		}
		/// <summary>
		/// 链接
		/// </summary>
		public string Href
		{
			set{ _href=value;}
			get{return _href;}
		}
		/// <summary>
		/// 链接
		/// </summary>
		public string Href2
		{
			set{ _href2=value;}
			get{return _href2;}
		}
		/// <summary>
		/// 链接
		/// </summary>
		public string Href3
		{
			set{ _href3=value;}
			get{return _href3;}
		}
		/// <summary>
		/// width
		/// </summary>
		public int Width
		{
			set{ _width=value;}
			get{return _width;}
		}
		/// <summary>
		/// height
		/// </summary>
		public int Height
		{
			set{ _height=value;}
			get{return _height;}
		}
		/// <summary>
		/// alt
		/// </summary>
		public string Alt
		{
			set{ _alt=value;}
			get{return _alt;}
		}
		/// <summary>
		/// title
		/// </summary>
		public string Title
		{
			set{ _title=value;}
			get{return _title;}
		}
		/// <summary>
		/// html
		/// </summary>
		public string Html
		{
			set{ _html=value;}
			get{return _html;}
		}
		/// <summary>
		/// Page
		/// </summary>
		public string Page
		{
			set{ _page=value;}
			get{return _page;}
		}
		/// <summary>
		/// Index
		/// </summary>
		public int sIndex
		{
			set{ _sIndex=value;}
			get{return _sIndex;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_score_log:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_score_log : IModelContext
	{
		/// <summary>
		/// A new xy_score_log has UserId 0, Change 0m, Date at DateTime.MinValue and Info null.
		/// </summary>
		public xy_score_log()
		{}
		#region Model
		private int _iD;
		private int _userId;
		/// <summary>
		/// Change is decimal and may be positive or negative; a value such as -2.5m is held
		/// exactly.
		/// </summary>
		private decimal _change;
		/// <summary>
		/// Date has no time-zone information beyond DateTime.Kind, which stays Unspecified unless
		/// the assigned value carries another Kind.
		/// </summary>
		private DateTime _date;
		private string _info;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public int UserId
		{
			set{ _userId=value;}
			get{return _userId;}
		}
		/// <summary>
		/// 论坛积分
		/// </summary>
		public decimal Change
		{
			set{ _change=value;}
			get{return _change;}
		}
		/// <summary>
		/// Date
		/// </summary>
		public DateTime Date
		{
			set{ _date=value;}
			get{return _date;}
		}
		/// <summary>
		/// Info
		/// </summary>
		public string Info
		{
			set{ _info=value;}
			get{return _info;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_ports:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_ports : IModelContext
	{
		/// <summary>
		/// The widest class here: every member except ID and GameId is a string, and the
		/// constructor leaves all of them null.
		/// </summary>
		public xy_ports()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// GameId is int here but long in xy_gamecard; int converts to long implicitly, while long
		/// to int needs an explicit cast that can wrap for values above 2,147,483,647.
		/// </summary>
		private int _gameId;
		/// <summary>
		/// Unid is a string, so identifiers with leading zeros or letters are kept as given.
		/// </summary>
		private string _unid;
		private string _gameName;
		private string _gameNubmer;
		private string _gameUrl;
		private string _payUrl;
		/// <summary>
		/// GameKey, PayKey, UserKey and CardKey are returned exactly as assigned; this class does
		/// no transformation on them.
		/// </summary>
		private string _gameKey;
		private string _payKey;
		private string _userUrl;
		private string _userKey;
		private string _cardUrl;
		private string _cardKey;
		/// <summary>
		/// Info1 through Info9 are nine interchangeable string slots with identical behaviour;
		/// nothing here gives any of them a fixed format.
		/// </summary>
		private string _info1;
		private string _info2;
		private string _info3;
		private string _info4;
		private string _info5;
		private string _info6;
		private string _info7;
		private string _info8;
		private string _info9;
        /// <summary>
        /// PortEngine declares its getter before its setter; the order inside a property has no
        /// effect.
        /// </summary>
        private string _portEngine;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 游戏ID
		/// </summary>
		public int GameId
		{
			set{ _gameId=value;}
			get{return _gameId;}
		}
		/// <summary>
		/// 接口ID
		/// </summary>
		public string Unid
		{
			set{ _unid=value;}
			get{return _unid;}
		}
		/// <summary>
		/// 游戏名称
		/// </summary>
		public string GameName
		{
			set{ _gameName=value;}
			get{return _gameName;}
		}
		/// <summary>
		/// 游戏缩写
		/// </summary>
		public string GameNubmer
		{
			set{ _gameNubmer=value;}
			get{return _gameNubmer;}
		}
		/// <summary>
		/// 游戏接口URL
		/// </summary>
		public string GameUrl
		{
			set{ _gameUrl=value;}
			get{return _gameUrl;}
		}
		/// <summary>
		/// 游戏充值URL
		/// </summary>
		public string PayUrl
		{
			set{ _payUrl=value;}
			get{return _payUrl;}
		}
		/// <summary>
		/// 游戏接口秘钥
		/// </summary>
		public string GameKey
		{
			set{ _gameKey=value;}
			get{return _gameKey;}
		}
		/// <summary>
		/// 游戏充值秘钥
		/// </summary>
		public string PayKey
		{
			set{ _payKey=value;}
			get{return _payKey;}
		}
		/// <summary>
		/// 账户URL
		/// </summary>
		public string UserUrl
		{
			set{ _userUrl=value;}
			get{return _userUrl;}
		}
		/// <summary>
		/// 账户秘钥
		/// </summary>
		public string UserKey
		{
			set{ _userKey=value;}
			get{return _userKey;}
		}
		public string CardUrl
		{
			set{ _cardUrl=value;}
			get{return _cardUrl;}
		}
		public string CardKey
		{
			set{ _cardKey=value;}
			get{return _cardKey;}
		}
		/// <summary>
		/// 余额页面URL
		/// </summary>
		public string Info1
		{
			set{ _info1=value;}
			get{return _info1;}
		}
		/// <summary>
		/// 变更新密码URL
		/// </summary>
		public string Info2
		{
			set{ _info2=value;}
			get{return _info2;}
		}
		/// <summary>
		/// Info3
		/// </summary>
		public string Info3
		{
			set{ _info3=value;}
			get{return _info3;}
		}
		/// <summary>
		/// Info4
		/// </summary>
		public string Info4
		{
			set{ _info4=value;}
			get{return _info4;}
		}
		/// <summary>
		/// Info5
		/// </summary>
		public string Info5
		{
			set{ _info5=value;}
			get{return _info5;}
		}
		/// <summary>
		/// Info6
		/// </summary>
		public string Info6
		{
			set{ _info6=value;}
			get{return _info6;}
		}
		/// <summary>
		/// Info7
		/// </summary>
		public string Info7
		{
			set{ _info7=value;}
			get{return _info7;}
		}
		/// <summary>
		/// Info8
		/// </summary>
		public string Info8
		{
			set{ _info8=value;}
			get{return _info8;}
		}
		/// <summary>
		/// Info9
		/// </summary>
		public string Info9
		{
			set{ _info9=value;}
			get{return _info9;}
		}
        /// <summary>
        /// 游戏通道服务器地址
        /// </summary>
        public string PortEngine
        {
            get { return _portEngine; }
            set { _portEngine = value; }
        }
		#endregion Model

	}
	/// <summary>
	/// xy_daohang:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_daohang : IModelContext
	{
		/// <summary>
		/// A new xy_daohang has OnPay false and GameID and ServerID at 0.
		/// </summary>
		public xy_daohang()
		{}
		#region Model
		private int _iD;
		private string _name;
		private string _webSite;
		/// <summary>
		/// OnPay is a plain bool, so a new entry reads as false until a caller sets it.
		/// </summary>
		private bool _onPay;
		/// <summary>
		/// GameID and ServerID are independent ints; nothing here checks that the server belongs to
		/// the game.
		/// </summary>
		private int _GameID;
		private int _ServerID;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 页面名称
		/// </summary>
		public string Name
		{
			set{ _name=value;}
			get{return _name;}
		}
		/// <summary>
		/// 页面跳转地址
		/// </summary>
		public string WebSite
		{
			set{ _webSite=value;}
			get{return _webSite;}
		}
		/// <summary>
		/// 是否加载充值按钮
		/// </summary>
		public bool OnPay
		{
			set{ _onPay=value;}
			get{return _onPay;}
		}
		/// <summary>
		/// GameID
		/// </summary>
		public int GameID
		{
			set{ _GameID=value;}
			get{return _GameID;}
		}
		/// <summary>
		/// ServerID
		/// </summary>
		public int ServerID
		{
			set{ _ServerID=value;}
			get{return _ServerID;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_spreader:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_spreader : IModelContext
	{
		/// <summary>
		/// A new xy_spreader has UserId and MoneyBit at 0 and every contact and bank string null.
		/// </summary>
		public xy_spreader()
		{}
		#region Model
		private int _iD;
		private int _userId;
		private string _realName;
		private string _bank;
		/// <summary>
		/// BankCard and Phone are strings, so leading zeros and separators survive; a numeric type
		/// would drop them.
		/// </summary>
		private string _bankCard;
		private string _phone;
		private string _email;
		private string _qQ;
		/// <summary>
		/// MoneyBit is an int, so a fractional value such as 2.5 cannot be stored; an explicit
		/// (int) cast from 2.5m truncates toward zero and gives 2.
		/// </summary>
		private int _moneyBit;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public int UserId
		{
			set{ _userId=value;}
			get{return _userId;}
		}
		/// <summary>
		/// 姓名
		/// </summary>
		public string RealName
		{
			set{ _realName=value;}
			get{return _realName;}
		}
		/// <summary>
		/// 银行名称
		/// </summary>
		public string Bank
		{
			set{ _bank=value;}
			get{return _bank;}
		}
		/// <summary>
		/// 银行账号
		/// </summary>
		public string BankCard
		{
			set{ _bankCard=value;}
			get{return _bankCard;}
		}
		/// <summary>
		/// 联系电话
		/// </summary>
		public string Phone
		{
			set{ _phone=value;}
			get{return _phone;}
		}
		/// <summary>
		/// 邮箱
		/// </summary>
		public string Email
		{
			set{ _email=value;}
			get{return _email;}
		}
		/// <summary>
		/// QQ
		/// </summary>
		public string QQ
		{
			set{ _qQ=value;}
			get{return _qQ;}
		}
		/// <summary>
		/// 返利比例
		/// </summary>
		public int MoneyBit
		{
			set{ _moneyBit=value;}
			get{return _moneyBit;}
		}
		#endregion Model

	}
	/// <summary>
	/// sms_house:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class sms_house : IModelContext
	{
		/// <summary>
		/// A new sms_house has EndCount 0, Addtime at DateTime.MinValue and all string members
		/// null.
		/// </summary>
		public sms_house()
		{}
		#region Model
		private int _iD;
		private string _s_Name;
		private string _s_Number;
		/// <summary>
		/// password1 and password2 are returned exactly as assigned; this class does no
		/// transformation or comparison on them.
		/// </summary>
		private string _password1;
		private string _password2;
		private string _site;
		private string _serverIp;
		/// <summary>
		/// State is a string, not an enum, so any text is accepted and comparisons are ordinal and
		/// case-sensitive under ==.
		/// </summary>
		private string _state;
		private DateTime _addtime;
		/// <summary>
		/// EndCount is a plain int with no lower bound checked here.
		/// </summary>
		private int _endCount;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 姓名
		/// </summary>
		public string s_Name
		{
			set{ _s_Name=value;}
			get{return _s_Name;}
		}
		/// <summary>
		/// 手机序列号
		/// </summary>
		public string s_Number
		{
			set{ _s_Number=value;}
			get{return _s_Number;}
		}
		/// <summary>
		/// 安全密码
		/// </summary>
		public string password1
		{
			set{ _password1=value;}
			get{return _password1;}
		}
		/// <summary>
		/// 二级密码
		/// </summary>
		public string password2
		{
			set{ _password2=value;}
			get{return _password2;}
		}
		/// <summary>
		/// 当前设备位置
		/// </summary>
		public string Site
		{
			set{ _site=value;}
			get{return _site;}
		}
		/// <summary>
		/// 网络IP
		/// </summary>
		public string ServerIp
		{
			set{ _serverIp=value;}
			get{return _serverIp;}
		}
		/// <summary>
		/// 状态
		/// </summary>
		public string State
		{
			set{ _state=value;}
			get{return _state;}
		}
		/// <summary>
		/// 录入时间
		/// </summary>
		public DateTime Addtime
		{
			set{ _addtime=value;}
			get{return _addtime;}
		}
		/// <summary>
		/// 结案总数
		/// </summary>
		public int EndCount
		{
			set{ _endCount=value;}
			get{return _endCount;}
		}
		#endregion Model

	}
    /// <summary>
    /// xy_QT_Game:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class xy_QT_Game : IModelContext
    {
        /// <summary>
        /// A new xy_QT_Game has qtBitlv 0 and all five string members null.
        /// </summary>
        public xy_QT_Game()
        { }
        #region Model
        private int _iD;
        /// <summary>
        /// qtCode is a string, so codes with letters or leading zeros are kept exactly.
        /// </summary>
        private string _qtCode;
        private string _qtName;
        private string _qtImage;
        private string _qtJianjie;
        private string _qtMName;
        /// <summary>
        /// qtBitlv is an int, so only whole-number ratios fit; a decimal such as 1.5m cast to int
        /// becomes 1.
        /// </summary>
        private int _qtBitlv;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            set { _iD = value; }
            get { return _iD; }
        }
        /// <summary>
        /// 渠道ID
        /// </summary>
        public string qtCode
        {
            set { _qtCode = value; }
            get { return _qtCode; }
        }
        /// <summary>
        /// 渠道名称
        /// </summary>
        public string qtName
        {
            set { _qtName = value; }
            get { return _qtName; }
        }
        /// <summary>
        /// 渠道图片
        /// </summary>
        public string qtImage
        {
            set { _qtImage = value; }
            get { return _qtImage; }
        }
        /// <summary>
        /// 渠道简介
        /// </summary>
        public string qtJianjie
        {
            set { _qtJianjie = value; }
            get { return _qtJianjie; }
        }
        /// <summary>
        /// 收费币种
        /// </summary>
        public string qtMName
        {
            set { _qtMName = value; }
            get { return _qtMName; }
        }
        /// <summary>
        /// 比率
        /// </summary>
        public int qtBitlv
        {
            set { _qtBitlv = value; }
            get { return _qtBitlv; }
        }
        #endregion Model

    }
    /// <summary>
	/// xy_offiicail_news:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_offiicail_news : IModelContext
	{
		/// <summary>
		/// A new xy_offiicail_news has IsShow false, OfficalId and GameId at 0 and AddTime at
		/// DateTime.MinValue.
		/// </summary>
		public xy_offiicail_news()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// OfficalKey (string) and OfficalId (int) are separate members; setting one never updates
		/// the other.
		/// </summary>
		private string _officalKey;
		private string _title;
		private string _keywords;
		private string _description;
		private string _html;
		/// <summary>
		/// IsShow starts false, so a newly built entry reads as hidden until a caller sets it true.
		/// </summary>
		private bool _IsShow;
		private int _OfficalId;
		private int _GameId;
		/// <summary>
		/// AddTime is not filled in by the constructor; it stays DateTime.MinValue until assigned.
		/// </summary>
		private DateTime _AddTime;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// OfficalKey
		/// </summary>
		public string OfficalKey
		{
			set{ _officalKey=value;}
			get{return _officalKey;}
		}
		/// <summary>
		/// Title
		/// </summary>
		public string Title
		{
			set{ _title=value;}
			get{return _title;}
		}
		/// <summary>
		/// keywords
		/// </summary>
		public string keywords
		{
			set{ _keywords=value;}
			get{return _keywords;}
		}
		/// <summary>
		/// description
		/// </summary>
		public string description
		{
			set{ _description=value;}
			get{return _description;}
		}
		/// <summary>
		/// html
		/// </summary>
		public string Html
		{
			set{ _html=value;}
			get{return _html;}
		}
		/// <summary>
		/// IsShow
		/// </summary>
		public bool IsShow
		{
			set{ _IsShow=value;}
			get{return _IsShow;}
		}
		/// <summary>
		/// OfficalId
		/// </summary>
		public int OfficalId
		{
			set{ _OfficalId=value;}
			get{return _OfficalId;}
		}
		/// <summary>
		/// GameId
		/// </summary>
		public int GameId
		{
			set{ _GameId=value;}
			get{return _GameId;}
		}
		/// <summary>
		/// AddTime
		/// </summary>
		public DateTime AddTime
		{
			set{ _AddTime=value;}
			get{return _AddTime;}
		}
		#endregion Model

	}
    /// <summary>
    /// cf_uselinks:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class cf_uselinks : IModelContext
    {
        /// <summary>
        /// A new cf_uselinks has uId 0 and all eight page strings null.
        /// </summary>
        public cf_uselinks()
        { }
        #region Model
        private int _iD;
        /// <summary>
        /// ID and uId are independent ints and differ only in casing, so a case-insensitive lookup
        /// by name cannot tell them apart.
        /// </summary>
        private int _uId;
        /// <summary>
        /// Each page member is an unchecked string; null, empty or relative values are all
        /// accepted.
        /// </summary>
        private string _pErrorPage;
        private string _pPayPage;
        private string _pLoginpage;
        private string _pBbsPage;
        private string _pServicePage;
        private string _pGiftPage;
        private string _pServerPage;
        private string _pAnnounPage;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            set { _iD = value; }
            get { return _iD; }
        }
        /// <summary>
        /// 商户ID
        /// </summary>
        public int uId
        {
            set { _uId = value; }
            get { return _uId; }
        }
        /// <summary>
        /// 系统错误页面
        /// </summary>
        public string pErrorPage
        {
            set { _pErrorPage = value; }
            get { return _pErrorPage; }
        }
        /// <summary>
        /// 充值宣传页面
        /// </summary>
        public string pPayPage
        {
            set { _pPayPage = value; }
            get { return _pPayPage; }
        }
        /// <summary>
        /// 登录注册页面
        /// </summary>
        public string pLoginpage
        {
            set { _pLoginpage = value; }
            get { return _pLoginpage; }
        }
        /// <summary>
        /// 论坛页面
        /// </summary>
        public string pBbsPage
        {
            set { _pBbsPage = value; }
            get { return _pBbsPage; }
        }
        /// <summary>
        /// 客服页面
        /// </summary>
        public string pServicePage
        {
            set { _pServicePage = value; }
            get { return _pServicePage; }
        }
        /// <summary>
        /// 礼包页面
        /// </summary>
        public string pGiftPage
        {
            set { _pGiftPage = value; }
            get { return _pGiftPage; }
        }
        /// <summary>
        /// 服务器页面
        /// </summary>
        public string pServerPage
        {
            set { _pServerPage = value; }
            get { return _pServerPage; }
        }
        /// <summary>
        /// 官方公告页面
        /// </summary>
        public string pAnnounPage
        {
            set { _pAnnounPage = value; }
            get { return _pAnnounPage; }
        }
        #endregion Model

    }
	/// <summary>
	/// xy_Recharge:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_Recharge : IModelContext
	{
		/// <summary>
		/// A new xy_Recharge has all ints at 0, the three decimals at 0m and the strings null.
		/// </summary>
		public xy_Recharge()
		{}
		#region Model
		private int _iD;
		/// <summary>
		/// Spread_ID is a string while Userid is an int, so joining the two needs a conversion in
		/// one direction.
		/// </summary>
		private string _Spread_ID;
		private int _Userid;
		private string _R_Account;
		/// <summary>
		/// R_Money, SPro and D_Money are independent decimals; nothing here derives SPro or D_Money
		/// from R_Money, so each must be set on its own.
		/// </summary>
		private decimal _R_Money;
		private int _GameID;
		private int _ServerID;
		private decimal _SPro;
		private decimal _D_Money;
		/// <summary>
		/// The property named DateTime has type DateTime; C# allows a member to share its type's
		/// name, and inside this class DateTime.Now still binds to the static member of
		/// System.DateTime.
		/// </summary>
		private DateTime _DateTime;
		private string _GameName;
		private string _ServerName;
		/// <summary>
		/// The field _dingdan backs the property Dingdan and accepts any text.
		/// </summary>
		private string _dingdan;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 推广人ID
		/// </summary>
		public string Spread_ID
		{
			set{ _Spread_ID=value;}
			get{return _Spread_ID;}
		}
		/// <summary>
		/// VIPID
		/// </summary>
		public int Userid
		{
			set{ _Userid=value;}
			get{return _Userid;}
		}
		/// <summary>
		/// 交易账号
		/// </summary>
		public string R_Account
		{
			set{ _R_Account=value;}
			get{return _R_Account;}
		}
		/// <summary>
		/// 交易金额
		/// </summary>
		public decimal R_Money
		{
			set{ _R_Money=value;}
			get{return _R_Money;}
		}
		/// <summary>
		/// GameID
		/// </summary>
		public int GameID
		{
			set{ _GameID=value;}
			get{return _GameID;}
		}
		/// <summary>
		/// ServerID
		/// </summary>
		public int ServerID
		{
			set{ _ServerID=value;}
			get{return _ServerID;}
		}
		/// <summary>
		/// 推荐人提成
		/// </summary>
		public decimal SPro
		{
			set{ _SPro=value;}
			get{return _SPro;}
		}
		/// <summary>
		/// 兑换钱数
		/// </summary>
		public decimal D_Money
		{
			set{ _D_Money=value;}
			get{return _D_Money;}
		}
		/// <summary>
		/// DateTime
		/// </summary>
		public DateTime DateTime
		{
			set{ _DateTime=value;}
			get{return _DateTime;}
		}
		/// <summary>
		/// 游戏充值名称
		/// </summary>
		public string GameName
		{
			set{ _GameName=value;}
			get{return _GameName;}
		}
		/// <summary>
		/// 服务器名称
		/// </summary>
		public string ServerName
		{
			set{ _ServerName=value;}
			get{return _ServerName;}
		}
		/// <summary>
		/// Dingdan
		/// </summary>
		public string Dingdan
		{
			set{ _dingdan=value;}
			get{return _dingdan;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_links:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_links : IModelContext
	{
		/// <summary>
		/// A new xy_links has every string member null.
		/// </summary>
		public xy_links()
		{}
		#region Model
		private int _iD;
		private string _Linkimg;
		private string _linkName;
		private string _linkHref;
		/// <summary>
		/// LinkWindow is a free-form string; nothing here limits it to particular values.
		/// </summary>
		private string _linkWindow;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// Linkimg
		/// </summary>
		public string Linkimg
		{
			set{ _Linkimg=value;}
			get{return _Linkimg;}
		}
		/// <summary>
		/// linkName
		/// </summary>
		public string LinkName
		{
			set{ _linkName=value;}
			get{return _linkName;}
		}
		/// <summary>
		/// linkHref
		/// </summary>
		public string LinkHref
		{
			set{ _linkHref=value;}
			get{return _linkHref;}
		}
		/// <summary>
		/// linkWindow
		/// </summary>
		public string LinkWindow
		{
			set{ _linkWindow=value;}
			get{return _linkWindow;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_huodong:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_huodong : IModelContext
	{
		/// <summary>
		/// Its first four members have the same names and types as the first four in xy_category,
		/// so values copy across property by property without conversion.
		/// </summary>
		public xy_huodong()
		{}
		#region Model
		private int _iD;
		private string _categoryName;
		private string _categoryClass;
		/// <summary>
		/// categoryBase is a plain int; ties and negative values are stored as given.
		/// </summary>
		private int _categoryBase;
		/// <summary>
		/// IsDelete starts false, so a new instance reads as not deleted.
		/// </summary>
		private bool _isDelete;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 活动名称
		/// </summary>
		public string categoryName
		{
			set{ _categoryName=value;}
			get{return _categoryName;}
		}
		/// <summary>
		/// 类型
		/// </summary>
		public string categoryClass
		{
			set{ _categoryClass=value;}
			get{return _categoryClass;}
		}
		/// <summary>
		/// 权重
		/// </summary>
		public int categoryBase
		{
			set{ _categoryBase=value;}
			get{return _categoryBase;}
		}
		/// <summary>
		/// 删除
		/// </summary>
		public bool IsDelete
		{
			set{ _isDelete=value;}
			get{return _isDelete;}
		}
		#endregion Model

	}
	/// <summary>
	/// xy_currency:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_currency : IModelContext
	{
		/// <summary>
		/// A new xy_currency has UserId 0 and all three balances at 0m.
		/// </summary>
		public xy_currency()
		{}
		#region Model
		private int _iD;
		private int _userId;
		/// <summary>
		/// Currency, LockCurrency and CanCurrency are set independently; setting Currency to 100m
		/// leaves the other two at their previous values, for example 0m, since this class keeps no
		/// relation between them.
		/// </summary>
		private decimal _currency;
		private decimal _lockCurrency;
		private decimal _canCurrency;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 用户ID
		/// </summary>
		public int UserId
		{
			set{ _userId=value;}
			get{return _userId;}
		}
		/// <summary>
		/// 余额
		/// </summary>
		public decimal Currency
		{
			set{ _currency=value;}
			get{return _currency;}
		}
		/// <summary>
		/// 锁定余额
		/// </summary>
		public decimal LockCurrency
		{
			set{ _lockCurrency=value;}
			get{return _lockCurrency;}
		}
		/// <summary>
		/// 可提余额
		/// </summary>
		public decimal CanCurrency
		{
			set{ _canCurrency=value;}
			get{return _canCurrency;}
		}
		#endregion Model

	}
	/// <summary>
	/// cf_postlog:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class cf_postlog : IModelContext
	{
		/// <summary>
		/// A new cf_postlog has ID 0L, uid 0, Time at DateTime.MinValue and every string null.
		/// </summary>
		public cf_postlog()
		{}
		#region Model
		/// <summary>
		/// ID is long, so it can exceed int.MaxValue, while uid stays int.
		/// </summary>
		private long _iD;
		private int _uid;
		private string _sendURL;
		private string _handleURL;
		/// <summary>
		/// Param holds the request parameters as a single unparsed string.
		/// </summary>
		private string _param;
		private DateTime _time;
		private string _UserAgent;
		private string _IP;
		private string _Browser;
		/// <summary>
		/// The property mac is lowercase and accepts any text; no address format is checked.
		/// </summary>
		private string _mac;
		/// <summary>
		/// ID
		/// </summary>
		public long ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 商户ID
		/// </summary>
		public int uid
		{
			set{ _uid=value;}
			get{return _uid;}
		}
		/// <summary>
		/// 请求URL
		/// </summary>
		public string SendURL
		{
			set{ _sendURL=value;}
			get{return _sendURL;}
		}
		/// <summary>
		/// 处理URL
		/// </summary>
		public string HandleURL
		{
			set{ _handleURL=value;}
			get{return _handleURL;}
		}
		/// <summary>
		/// 请求参数
		/// </summary>
		public string Param
		{
			set{ _param=value;}
			get{return _param;}
		}
		/// <summary>
		/// 处理时间
		/// </summary>
		public DateTime Time
		{
			set{ _time=value;}
			get{return _time;}
		}
		/// <summary>
		/// 用户Agent
		/// </summary>
		public string UserAgent
		{
			set{ _UserAgent=value;}
			get{return _UserAgent;}
		}
		/// <summary>
		/// 用户IP
		/// </summary>
		public string IP
		{
			set{ _IP=value;}
			get{return _IP;}
		}
		/// <summary>
		/// 浏览器
		/// </summary>
		public string Browser
		{
			set{ _Browser=value;}
			get{return _Browser;}
		}
		/// <summary>
		/// mac
		/// </summary>
		public string mac
		{
			set{ _mac=value;}
			get{return _mac;}
		}
		#endregion Model

	}
    /// <summary>
    /// bbs_ht:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class bbs_ht : IModelContext
    {
        /// <summary>
        /// A new bbs_ht has Userid and ftId at 0 and Content null.
        /// </summary>
        public bbs_ht()
        { }
        #region Model
        private int _iD;
        private int _Userid;
        /// <summary>
        /// ftId has the same int type as bbs_ft.ID, so values copy between them without a cast;
        /// nothing here checks that the referenced record exists.
        /// </summary>
        private int _ftId;
        private string _Content;
        /// <summary>
        /// datetime stays DateTime.MinValue until a caller assigns it.
        /// </summary>
        private DateTime _datetime;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            set { _iD = value; }
            get { return _iD; }
        }
        /// <summary>
        /// 用户ID
        /// </summary>
        public int Userid
        {
            set { _Userid = value; }
            get { return _Userid; }
        }
        /// <summary>
        /// 帖子ID
        /// </summary>
        public int ftId
        {
            set { _ftId = value; }
            get { return _ftId; }
        }
        /// <summary>
        /// 回帖内容
        /// </summary>
        public string Content
        {
            set { _Content = value; }
            get { return _Content; }
        }
        /// <summary>
        /// 发帖时间
        /// </summary>
        public DateTime datetime
        {
            set { _datetime = value; }
            get { return _datetime; }
        }
        #endregion Model

    }
	/// <summary>
    /// xy_porder:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class xy_porder : IModelContext
    {
        /// <summary>
        /// A new xy_porder has the four flags false, the ints at 0 and the strings null.
        /// </summary>
        public xy_porder()
        { }
        #region Model
        private int _ID;
        private DateTime _time;
        private string _pName;
        private int _pID;
        /// <summary>
        /// pNumber and pWorth are ints, so any product of the two is int arithmetic; in an
        /// unchecked context 50000 * 50000 wraps to a negative number instead of 2,500,000,000.
        /// </summary>
        private int _pNumber;
        private int _pWorth;
        private int _usernum;
        private string _uname;
        private string _address;
        /// <summary>
        /// iscancel, isdelete, issend and isautom are independent bools; nothing here stops
        /// iscancel and issend from both being true.
        /// </summary>
        private bool _iscancel;
        private bool _isdelete;
        private bool _issend;
        private bool _isautom;
        /// <summary>
        /// state is a string kept beside the four flags, and no code here keeps the two consistent.
        /// </summary>
        private string _state;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            set { _ID = value; }
            get { return _ID; }
        }
        /// <summary>
        /// 兑换时间
        /// </summary>
        public DateTime time
        {
            set { _time = value; }
            get { return _time; }
        }
        /// <summary>
        /// 商品名称
        /// </summary>
        public string pName
        {
            set { _pName = value; }
            get { return _pName; }
        }
        /// <summary>
        /// 商品ID
        /// </summary>
        public int pID
        {
            set { _pID = value; }
            get { return _pID; }
        }
        /// <summary>
        /// 兑换数量
        /// </summary>
        public int pNumber
        {
            set { _pNumber = value; }
            get { return _pNumber; }
        }
        /// <summary>
        /// 兑换价值
        /// </summary>
        public int pWorth
        {
            set { _pWorth = value; }
            get { return _pWorth; }
        }
        /// <summary>
        /// 会员ID
        /// </summary>
        public int usernum
        {
            set { _usernum = value; }
            get { return _usernum; }
        }
        /// <summary>
        /// 会员账户
        /// </summary>
        public string uname
        {
            set { _uname = value; }
            get { return _uname; }
        }
        /// <summary>
        /// 收件人地址
        /// </summary>
        public string address
        {
            set { _address = value; }
            get { return _address; }
        }
        /// <summary>
        /// 取消
        /// </summary>
        public bool iscancel
        {
            set { _iscancel = value; }
            get { return _iscancel; }
        }
        /// <summary>
        /// 删除
        /// </summary>
        public bool isdelete
        {
            set { _isdelete = value; }
            get { return _isdelete; }
        }
        /// <summary>
        /// 发货
        /// </summary>
        public bool issend
        {
            set { _issend = value; }
            get { return _issend; }
        }
        /// <summary>
        /// 自动发货
        /// </summary>
        public bool isautom
        {
            set { _isautom = value; }
            get { return _isautom; }
        }
        /// <summary>
        /// 状态
        /// </summary>
        public string state
        {
            set { _state = value; }
            get { return _state; }
        }
        #endregion Model

    }
	/// <summary>
	/// xy_gamecard:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_gamecard : IModelContext
	{
		/// <summary>
		/// A new xy_gamecard has ID, GameId and ServerId at 0L, VIP 0 and CanRepeat false.
		/// </summary>
		public xy_gamecard()
		{}
		#region Model
		/// <summary>
		/// ID, GameId and ServerId are long, unlike the int GameId in xy_ports, so copying into
		/// that class needs an explicit cast.
		/// </summary>
		private long _iD;
		private string _cName;
		private long _gameId;
		private long _serverId;
		/// <summary>
		/// The field _vIP is exposed as VIP, an int with no range check.
		/// </summary>
		private int _vIP;
		/// <summary>
		/// CanRepeat starts false, so a new card reads as non-repeatable until the flag is set.
		/// </summary>
		private bool _canRepeat;
		private string _cInfo;
		/// <summary>
		/// Chtml and CInfo hold raw text; this class applies no encoding to either.
		/// </summary>
		private string _chtml;
		/// <summary>
		/// ID
		/// </summary>
		public long ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 卡卷名称
		/// </summary>
		public string CName
		{
			set{ _cName=value;}
			get{return _cName;}
		}
		/// <summary>
		/// 游戏ID
		/// </summary>
		public long GameId
		{
			set{ _gameId=value;}
			get{return _gameId;}
		}
		/// <summary>
		/// 游戏服务器ID
		/// </summary>
		public long ServerId
		{
			set{ _serverId=value;}
			get{return _serverId;}
		}
		/// <summary>
		/// 卡卷级别ID
		/// </summary>
		public int VIP
		{
			set{ _vIP=value;}
			get{return _vIP;}
		}
		/// <summary>
		/// 重复领取
		/// </summary>
		public bool CanRepeat
		{
			set{ _canRepeat=value;}
			get{return _canRepeat;}
		}
		/// <summary>
		/// 接口内容
		/// </summary>
		public string CInfo
		{
			set{ _cInfo=value;}
			get{return _cInfo;}
		}
		/// <summary>
		/// 前台HTML
		/// </summary>
		public string Chtml
		{
			set{ _chtml=value;}
			get{return _chtml;}
		}
		#endregion Model

	}
	/// <summary>
    /// xy_category:实体类(属性说明自动提取数据库字段的描述信息)
    /// </summary>
    [Serializable]
    public class xy_category : IModelContext
    {
        /// <summary>
        /// A new xy_category has Indexes, categoryBase and GameId at 0 and both flags false.
        /// </summary>
        public xy_category()
        { }
        #region Model
        private int _iD;
        private string _categoryName;
        private string _categoryClass;
        private int _categoryBase;
        private bool _isDelete;
        /// <summary>
        /// Indexes is a plain int; two categories may share a value, since nothing here keeps it
        /// unique.
        /// </summary>
        private int _Indexes;
        /// <summary>
        /// IsGameCategory and GameId are independent; setting IsGameCategory to false does not
        /// clear GameId.
        /// </summary>
        private bool _IsGameCategory;
        private int _GameId;
        /// <summary>
        /// ID
        /// </summary>
        public int ID
        {
            set { _iD = value; }
            get { return _iD; }
        }
        /// <summary>
        /// 公告类型
        /// </summary>
        public string categoryName
        {
            set { _categoryName = value; }
            get { return _categoryName; }
        }
        /// <summary>
        /// 分类CLASS
        /// </summary>
        public string categoryClass
        {
            set { _categoryClass = value; }
            get { return _categoryClass; }
        }
        /// <summary>
        /// 分类优先级
        /// </summary>
        public int categoryBase
        {
            set { _categoryBase = value; }
            get { return _categoryBase; }
        }
        /// <summary>
        /// 删除
        /// </summary>
        public bool IsDelete
        {
            set { _isDelete = value; }
            get { return _isDelete; }
        }
        /// <summary>
        /// 显示顺序
        /// </summary>
        public int Indexes
        {
            set { _Indexes = value; }
            get { return _Indexes; }
        }
        /// <summary>
        /// IsGameCategory
        /// </summary>
        public bool IsGameCategory
        {
            set { _IsGameCategory = value; }
            get { return _IsGameCategory; }
        }
        /// <summary>
        /// GameId
        /// </summary>
        public int GameId
        {
            set { _GameId = value; }
            get { return _GameId; }
        }
        #endregion Model

    }
	/// <summary>
	/// xy_SpreadMoneyRelation:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class xy_SpreadMoneyRelation : IModelContext
	{
		/// <summary>
		/// A new xy_SpreadMoneyRelation has every int at 0, Money at 0m, PayTime at
		/// DateTime.MinValue and OrderId null.
		/// </summary>
		public xy_SpreadMoneyRelation()
		{}
		#region Model
		private int _iD;
		private int _userId;
		/// <summary>
		/// UserId and RelationID are both ints with no link between them enforced here; they may
		/// even hold the same value.
		/// </summary>
		private int _RelationID;
		/// <summary>
		/// Money is decimal, so an amount such as 0.05m is held exactly.
		/// </summary>
		private decimal _money;
		private DateTime _payTime;
		private int _gameid;
		private int _serverId;
		/// <summary>
		/// OrderId is a string here but an int in xy_orderlog, so matching the two needs a
		/// conversion.
		/// </summary>
		private string _orderId;
		/// <summary>
		/// ID
		/// </summary>
		public int ID
		{
			set{ _iD=value;}
			get{return _iD;}
		}
		/// <summary>
		/// 推广员ID
		/// </summary>
		public int UserId
		{
			set{ _userId=value;}
			get{return _userId;}
		}
		/// <summary>
		/// 充值用户ID
		/// </summary>
		public int RelationID
		{
			set{ _RelationID=value;}
			get{return _RelationID;}
		}
		/// <summary>
		/// 返利金额
		/// </summary>
		public decimal Money
		{
			set{ _money=value;}
			get{return _money;}
		}
		/// <summary>
		/// 充值时间
		/// </summary>
		public DateTime PayTime
		{
			set{ _payTime=value;}
			get{return _payTime;}
		}
		/// <summary>
		/// 游戏ID
		/// </summary>
		public int Gameid
		{
			set{ _gameid=value;}
			get{return _gameid;}
		}
		/// <summary>
		/// 游戏区服ID
		/// </summary>
		public int ServerId
		{
			set{ _serverId=value;}
			get{return _serverId;}
		}
		/// <summary>
		/// 交易单号
		/// </summary>
		public string OrderId
		{
			set{ _orderId=value;}
			get{return _orderId;}
		}
		#endregion Model

	}
	/// <summary>
	/// yx_url:实体类(属性说明自动提取数据库字段的描述信息)
	/// </summary>
	[Serializable]
	public class yx_url : IModelContext
	{
		/// <summary>
		/// The only class here whose identifier property is Id rather than ID, so a case-sensitive
		/// lookup for "ID" does not find it.
		/// </summary>
		public yx_url()
		{}
		#region Model
		private string _name;
		/// <summary>
		/// Fu is a plain string pass-through with no checks.
		/// </summary>
		private string _fu;
		/// <summary>
		/// _id is declared after the two strings, and this order has no effect on how the
		/// properties behave.
		/// </summary>
		private int _id;
		public string Name
		{
			set{ _name=value;}
			get{return _name;}
		}
		public string Fu
		{
			set{ _fu=value;}
			get{return _fu;}
		}
		public int Id
		{
			set{ _id=value;}
			get{return _id;}
		}
		#endregion Model

	}
}
