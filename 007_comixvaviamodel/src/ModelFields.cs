// The generated field part of the partial model classes: the backing fields that their properties read and write.
using System;

namespace com.ixvavia.model
{
	public partial class bbs_bk
	{
		private string _Gameid;
		private int _IsDelete;
		private string _bkname;
		private int _iD;
		private string _img;
		private int _jibie;
	}
	public partial class cf_gamelink
	{
		private int _gameid;
		private int _iD;
		private string _pAnnounPage;
		private string _pBbsPage;
		private string _pCallBackPage;
		private string _pCallBackSynPage;
		private string _pClientDownload;
		private string _pErrorPage;
		private string _pFCMPage;
		private string _pFavoritesPage;
		private string _pGiftPage;
		private string _pLoginpage;
		private string _pPayPage;
		private string _pServerPage;
		private string _pServicePage;
		private int _sPayType;
		private int _uid;
		private string _webSite;
	}
	public partial class cf_order
	{
		private bool _EndOff;
		private string _FangShi;
		private string _Game;
		private decimal _GameMoney;
		private int _ID;
		private string _OrderId;
		private DateTime _OrderTime;
		private DateTime _PayDate;
		private string _PayGameResult;
		private decimal _PayMoney;
		private string _PayOrderId;
		private string _PayResult;
		private string _PayUid;
		private int _SendCount;
		private string _SendTo;
		private string _Server;
		private int _State;
		private string _mNumber;
	}
	public partial class cf_paytype
	{
		private int _iD;
		private string _pErrorPage;
		private int _uid;
	}
	public partial class cf_postuser
	{
		private DateTime _addTime;
		private int _iD;
		private string _ip;
		private int _loginCount;
		private string _mac;
		private string _mak;
		private string _uid;
	}
	public partial class cf_servers
	{
		private int _GameID;
		private int _ServerID;
		private DateTime _StartTime;
		private int _iD;
		private bool _isStop;
		private bool _isdelete;
	}
	public partial class cynelios
	{
		private string _circuit;
		private DateTime _createDate;
		private int _gameId;
		private int _iD;
		private string _img1;
		private string _img10;
		private string _img2;
		private string _img3;
		private string _img4;
		private string _img5;
		private string _img6;
		private string _img7;
		private string _img8;
		private string _img9;
		private bool _isDelete;
		private string _name;
		private bool _onPay;
		private string _serverNumber;
		private string _serverNumber2;
		private bool _showGroup;
		private DateTime _startDate;
		private string _state;
	}
	public partial class sms_Paylog
	{
		private int _iD;
		private int _manager;
		private int _payCount;
		private decimal _payMoney;
		private DateTime _payTime;
		private int _payUser;
	}
	public partial class sms_bindPhone
	{
		private DateTime _BindTime;
		private string _Phone;
		private int _UID;
		private int _id;
	}
	public partial class sms_sends
	{
		private int _hId;
		private int _iD;
		private string _messager;
		private string _phonenumber;
		private DateTime _sendTime;
		private string _steta;
	}
	public partial class sms_unphonelog
	{
		private int _ID;
		private DateTime _LastSendTime;
		private string _Phone;
		private string _SendCode;
		private int _SendCount;
		private int _uID;
	}
	public partial class tg_Recharge_Bl
	{
		private string _Account;
		private int _State;
		private int _UserID;
		private DateTime _datetime;
		private decimal _fcbl;
		private decimal _fcbler;
		private int _iD;
		private int _jI;
		private string _username;
	}
	public partial class tg_SpreadUser
	{
		private decimal _Cash_Money;
		private string _D_Account;
		private string _D_Bank;
		private string _D_UserName;
		private string _Email;
		private string _Phone;
		private string _QQ;
		private decimal _SPro;
		private decimal _SQ_Cash_Money;
		private string _Spread_ID;
		private decimal _Sur_Money;
		private string _U_Card;
		private string _UserName;
		private DateTime _datetime;
		private int _iD;
		private string _yiji_id;
	}
	public partial class tg_Spread_Admin
	{
		private string _Account;
		private int _GameID;
		private string _GameName;
		private string _IP;
		private int _ServerID;
		private string _ServerName;
		private int _SpreadID;
		private int _UserID;
		private string _UserName;
		private DateTime _date_ZC;
		private int _iD;
	}
	public partial class vote_log
	{
		private string _Account;
		private int _ID;
		private string _IP;
		private string _IpAdd;
		private DateTime _Time;
		private int _UId;
	}
	public partial class vote_rules
	{
		private int _ID;
		private int _v0;
		private int _v1;
		private int _v2;
		private int _v3;
		private int _v4;
		private int _v5;
		private int _v6;
		private int _v7;
		private int _v8;
		private int _v9;
		private int _vnum;
	}
	public partial class xy_QT_MoneyLog
	{
		private DateTime _date;
		private int _gMoney;
		private int _iD;
		private string _msg;
		private int _pTMone;
		private int _uid;
	}
	public partial class xy_QT_room
	{
		private string _QRBootFile;
		private string _QRHost;
		private string _QRPort;
		private string _QRRecharge;
		private string _QRReferrer;
		private string _QRRoomId;
		private string _QRSiteid;
		private int _iD;
		private int _qID;
		private int _qRBase;
		private int _qRIndex;
		private int _qRJoin;
		private int _qRMax;
		private string _qRName;
		private int _qROnlineBse;
		private bool _qROpen;
	}
	public partial class xy_QT_slider
	{
		private int _iD;
		private string _qAlt;
		private string _qHref;
		private string _qImg;
		private string _qTitle;
	}
	public partial class xy_Recharge_Bl
	{
		private string _Account;
		private int _State;
		private int _UserID;
		private DateTime _datetime;
		private decimal _fcbl;
		private int _iD;
		private string _username;
	}
	public partial class xy_ShopArticle
	{
		private int _Category;
		private string _Image;
		private DateTime _addTime;
		private string _author;
		private int _comments;
		private string _html;
		private int _iD;
		private bool _isDelete;
		private bool _isShow;
		private string _source;
		private string _title;
		private string _toUrl;
	}
	public partial class xy_SpreadExtractLog
	{
		private DateTime _addTime;
		private int _extractId;
		private int _iD;
		private string _message;
		private decimal _money;
	}
	public partial class xy_SpreadUser
	{
		private decimal _Cash_Money;
		private string _D_Account;
		private string _D_Bank;
		private string _D_UserName;
		private string _Email;
		private string _Phone;
		private string _QQ;
		private decimal _SPro;
		private decimal _SQ_Cash_Money;
		private string _Spread_ID;
		private decimal _Sur_Money;
		private string _U_Card;
		private string _UserName;
		private DateTime _datetime;
		private int _iD;
	}
	public partial class xy_SpreadUserDeil
	{
		private string _Account;
		private decimal _ApplyMoney;
		private string _D_Account;
		private string _D_Bank;
		private string _D_UserName;
		private int _IsSH;
		private int _UserID;
		private int _iD;
	}
	public partial class xy_Spread_Admin
	{
		private string _Account;
		private int _GameID;
		private string _GameName;
		private string _IP;
		private int _ServerID;
		private string _ServerName;
		private int _SpreadID;
		private int _UserID;
		private string _UserName;
		private DateTime _date_ZC;
		private int _iD;
	}
	public partial class xy_StaLog
	{
		private decimal _StaMoney_Now;
		private decimal _StaMoney_XH;
		private string _Type;
		private string _beizhu;
		private DateTime _datetime;
		private int _id;
		private int _userid;
	}
	public partial class xy_VitualProduct
	{
		private int _ID;
		private string _Name;
		private int _Uid;
		private DateTime _addTime;
		private string _cardId;
		private bool _isSend;
		private bool _isdelete;
		private int _pId;
		private string _pswd;
		private string _sendTime;
		private string _sendUser;
	}
	public partial class xy_VtualKV
	{
		private int _ID;
		private string _Key;
		private string _Values;
		private int _pID;
	}
	public partial class xy_appeal
	{
		private string _HuiFu;
		private bool _OnOver;
		private int _OnState;
		private string _account;
		private DateTime _addTime;
		private string _bigInfo;
		private string _callEmail;
		private string _callName;
		private string _callPhone;
		private string _callQQ;
		private DateTime _date;
		private int _gameid;
		private int _iD;
		private string _img1;
		private string _img2;
		private string _img3;
		private string _img4;
		private string _img5;
		private string _img6;
		private DateTime _offdate;
		private string _offstate;
		private string _offuser;
		private string _ptype;
		private string _regname;
		private string _regnumber;
		private int _reward;
		private string _serverName;
		private int _uid;
		private string _ujob;
		private string _ulive;
		private string _uname;
	}
	public partial class xy_article
	{
		private int _Category;
		private string _Description;
		private bool _IsRecommend;
		private string _Keywords;
		private DateTime _addTime;
		private string _author;
		private int _comments;
		private string _html;
		private int _iD;
		private bool _isDelete;
		private bool _isShow;
		private string _source;
		private string _title;
		private string _toUrl;
	}
	public partial class xy_authority
	{
		private string _describe;
		private int _iD;
		private string _name;
		private string _role;
	}
	public partial class xy_configuration
	{
		private int _iD;
		private bool _isdelete;
		private string _key;
		private string _value;
	}
	public partial class xy_currency_log
	{
		private string _approach;
		private decimal _currency;
		private DateTime _date;
		private int _iD;
		private int _userid;
	}
	public partial class xy_events
	{
		private string _accountId;
		private string _browserState;
		private DateTime _date;
		private int _iD;
		private string _information;
		private string _message;
		private string _serverState;
		private int _type;
	}
	public partial class xy_group
	{
		private bool _Multiple;
		private string _describe;
		private int _iD;
		private bool _isAdmin;
		private string _name;
		private string _permissions;
	}
	public partial class xy_live
	{
		private int _iD;
		private int _live;
		private decimal _score;
		private long _userId;
	}
	public partial class xy_mycard
	{
		private string _CardName;
		private string _card;
		private int _cardType;
		private int _gameId;
		private int _iD;
		private int _serverId;
		private DateTime _time;
		private int _userID;
	}
	public partial class xy_mygame
	{
		private long _gameId;
		private int _iD;
		private DateTime _lastJoin;
		private long _serverId;
		private long _userId;
	}
	public partial class xy_nav
	{
		private string _EName;
		private int _ID;
		private bool _IsShow;
		private string _Name;
		private string _Url;
		private bool _target;
	}
	public partial class xy_notes
	{
		private int _ID;
		private string _pName;
		private int _pNumber;
		private int _score;
		private int _scoredown;
		private DateTime _time;
		private int _uID;
	}
	public partial class xy_official
	{
		private int _GameId;
		private int _ID;
		private string _TempName;
		private string _Url;
	}
	public partial class xy_product
	{
		private int _disprice;
		private int _iD;
		private string _imgurl1;
		private string _imgurl10;
		private string _imgurl2;
		private string _imgurl3;
		private string _imgurl4;
		private string _imgurl5;
		private string _imgurl6;
		private string _imgurl7;
		private string _imgurl8;
		private string _imgurl9;
		private int _index;
		private bool _isdelete;
		private int _pClass;
		private double _pDiscount;
		private string _pIntroduce;
		private string _pIsAutomatically;
		private string _pIsDiscount;
		private string _pIsRecommend;
		private string _pIsVirtual;
		private string _pName;
		private int _pNumber;
		private int _pSellNumber;
		private DateTime _pUnderTime;
		private DateTime _pUpTime;
		private string _pVipNeed;
		private int _pWorth;
		private string _what;
	}
	public partial class xy_qdday
	{
		private DateTime _datetime;
		private int _iD;
		private int _score;
		private int _userid;
	}
	public partial class xy_recycle
	{
		private string _account;
		private int _dataId;
		private DateTime _date;
		private int _iD;
		private string _information;
		private int _type;
	}
	public partial class xy_rules
	{
		private int _iD;
		private int _operCount;
		private DateTime _operLastTime;
		private int _operMaxCount;
		private DateTime _operTime;
		private string _operationKey;
		private int _userId;
	}
	public partial class xy_safety
	{
		private string _accIp;
		private int _iD;
		private string _msg;
		private int _rolMax;
		private string _sendEmails;
		private string _sendPhones;
		private int _stopSection;
		private long _stopSpan;
	}
	public partial class xy_safety_log
	{
		private string _DataType;
		private string _accIp;
		private DateTime _date;
		private long _endTime;
		private int _iD;
		private int _number1;
		private int _number2;
		private int _number3;
		private long _startTime;
	}
	public partial class xy_score
	{
		private int _ID;
		private int _score;
		private string _string3;
		private string _string4;
		private string _string5;
		private int _uID;
		private int _uVip;
	}
	public partial class xy_scorearticle
	{
		private int _ID;
		private string _key;
		private string _scorearticle;
	}
	public partial class xy_sendaddress
	{
		private int _ID;
		private string _address;
		private bool _isdefault;
		private string _name;
		private string _phone;
		private int _uID;
		private string _zcode;
	}
	public partial class xy_spreadlinks
	{
		private DateTime _addTime;
		private bool _canUse;
		private int _gameid;
		private int _iD;
		private string _linkName;
		private string _links;
		private int _serverid;
		private int _spreadId;
		private DateTime _userEndTime;
		private int _userid;
	}
	public partial class xy_spreadrelation
	{
		private int _baseId;
		private int _iD;
		private int _linkId;
		private int _userId;
	}
	public partial class xy_stationOrder
	{
		private string _CreateIp;
		private string _PayIp;
		private string _PayResults;
		private string _PayType;
		private DateTime _Paydate;
		private DateTime _date;
		private decimal _discount;
		private int _iD;
		private string _orderId;
		private bool _orderState;
		private decimal _payMoney;
		private decimal _premLive;
		private int _userId;
		private decimal _vMoney;
		private int _vipLive;
	}
	public partial class xy_users
	{
		private bool _IsBind;
		private string _TestAccount;
		private string _account;
		private int _group;
		private int _iD;
		private bool _isdelete;
		private string _name;
		private string _password;
		private int _state;
	}
}
namespace com.ixvavia.model.cn1
{
	public partial class xy_mailpassword
	{
		private int _iD;
	}
}
