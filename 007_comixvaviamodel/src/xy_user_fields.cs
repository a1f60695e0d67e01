/*
 * Holds one user's account profile: the user ID, registration time, promoter account string,
 * serial string and IP, last login time and IP, identity and contact details, birthday, address,
 * job, gender and region. Each property stores and returns its own private field unchanged, so no
 * format, length or consistency check is made on identity numbers, email or phone strings. The
 * class is Serializable, so binary serialization copies every private field, personal details
 * included.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_user_fields】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理用户游戏账户<br/>
    ///		生成时间：2012-11-17 12:44:59<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_user_fields : IModelContext
    {
        #region	模型安全代码
        int _iD;
        /// <summary>
        /// UserId is the linked user's ID and is separate from the row's own ID; both start at 0.
        /// </summary>
        int _userId;
        /// <summary>
        /// AppendTime and LastTime are independent DateTime values, both DateTime.MinValue until
        /// set; nothing keeps the last login after the registration time.
        /// </summary>
        DateTime _appendTime;
        string _appendAccount;
        /// <summary>
        /// Sui is held as a string exactly as assigned.
        /// </summary>
        string _sui;
        /// <summary>
        /// AppendIp and LastIp are strings, so they are not parsed or validated as addresses here.
        /// </summary>
        string _appendIp;
        DateTime _lastTime;
        string _lastIp;
        /// <summary>
        /// IdCard and RealName are plain strings; no length or checksum test runs in this class.
        /// </summary>
        string _idCard;
        string _realName;
        string _email;
        /// <summary>
        /// Phone and Mobile are two separate strings; setting one does not fill the other.
        /// </summary>
        string _phone;
        string _mobile;
        string _qQ;
        string _yY;
        string _mSN;
        string _webSite;
        /// <summary>
        /// Birthday defaults to DateTime.MinValue, so by the field alone an unset birthday cannot
        /// be told from one stored with that value.
        /// </summary>
        DateTime _birthday;
        string _address;
        string _job;
        /// <summary>
        /// Gender is free text rather than an enum, so any string, including null, is accepted.
        /// </summary>
        string _gender;
        string _district;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_user_fields()
        {
        }
        /// <summary>
        /// 自增ID
        /// </summary>
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// 用户ID
        /// </summary>
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// 账户添加时间
        /// </summary>
        public DateTime AppendTime
        {
            get { return _appendTime; }
            set { _appendTime = value; }
        }

        /// <summary>
        /// 账户添加推广
        /// </summary>
        public string AppendAccount
        {
            get { return _appendAccount; }
            set { _appendAccount = value; }
        }

        /// <summary>
        /// 账户序列号
        /// </summary>
        public string Sui
        {
            get { return _sui; }
            set { _sui = value; }
        }

        /// <summary>
        /// 注册的IP
        /// </summary>
        public string AppendIp
        {
            get { return _appendIp; }
            set { _appendIp = value; }
        }

        /// <summary>
        /// 最后登录时间
        /// </summary>
        public DateTime LastTime
        {
            get { return _lastTime; }
            set { _lastTime = value; }
        }

        /// <summary>
        /// 最后登录的Ip
        /// </summary>
        public string LastIp
        {
            get { return _lastIp; }
            set { _lastIp = value; }
        }

        /// <summary>
        /// 身份证号码
        /// </summary>
        public string IdCard
        {
            get { return _idCard; }
            set { _idCard = value; }
        }

        /// <summary>
        /// 真实姓名
        /// </summary>
        public string RealName
        {
            get { return _realName; }
            set { _realName = value; }
        }

        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        /// <summary>
        /// 电话号码
        /// </summary>
        public string Phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        /// <summary>
        /// 手机号码
        /// </summary>
        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        /// <summary>
        /// QQ号
        /// </summary>
        public string QQ
        {
            get { return _qQ; }
            set { _qQ = value; }
        }

        /// <summary>
        /// YY号
        /// </summary>
        public string YY
        {
            get { return _yY; }
            set { _yY = value; }
        }

        /// <summary>
        /// MSN
        /// </summary>
        public string MSN
        {
            get { return _mSN; }
            set { _mSN = value; }
        }

        /// <summary>
        /// 网站地址
        /// </summary>
        public string WebSite
        {
            get { return _webSite; }
            set { _webSite = value; }
        }

        /// <summary>
        /// 出生日期
        /// </summary>
        public DateTime Birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }

        /// <summary>
        /// 联系地址
        /// </summary>
        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        /// <summary>
        /// 职业
        /// </summary>
        public string Job
        {
            get { return _job; }
            set { _job = value; }
        }

        /// <summary>
        /// 性别
        /// </summary>
        public string Gender
        {
            get { return _gender; }
            set { _gender = value; }
        }

        /// <summary>
        /// 省市
        /// </summary>
        public string district
        {
            // The property district is lower-case unlike its neighbours, which matters to any
            // mapping that matches names case-sensitively.
            get { return _district; }
            set { _district = value; }
        }
        #endregion
    }
}
