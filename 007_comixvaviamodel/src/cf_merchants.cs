/*
 * Acts as a plain in-memory carrier for one merchant entry. Each private field sits behind a
 * public read/write property whose getter returns the field and whose setter overwrites it, with
 * no checks, conversion or side effects. Callers fill an instance after the empty constructor and
 * can read it back in any order, since no property depends on another. The Serializable attribute
 * lets the runtime's binary serializer copy the private fields by name, so renaming a field
 * changes the serialized shape.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【cf_merchants】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理商户信息<br/>
    ///		生成时间：2012-11-17 12:45:02<br/>
    /// </remarks>
    [System.Serializable]
    public class cf_merchants : IModelContext
    {
        #region	模型安全代码
        /// <summary>
        /// Starts at 0 on a new instance; nothing here assigns an ID, so any non-zero value comes
        /// from whoever sets the property.
        /// </summary>
        int _iD;
        string _mName;
        string _mNumber;
        string _mMark;
        string _mDomain;
        string _mHome;
        string _mAccount;
        string _mPassword;
        /// <summary>
        /// Defaults to DateTime.MinValue until set, so code reading mAddtime from a fresh instance
        /// gets that value rather than a current time.
        /// </summary>
        DateTime _mAddtime;
        string _mServerIp;
        string _mAddUser;
        bool _IsDelete;
        /// <summary>
        /// 构造函数
        /// </summary>
        public cf_merchants()
        {
        }
        /// <summary>
        /// 自增长ID
        /// </summary>
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// 商户名称
        /// </summary>
        public string mName
        {
            get { return _mName; }
            set { _mName = value; }
        }

        /// <summary>
        /// 商户编号
        /// </summary>
        public string mNumber
        {
            get { return _mNumber; }
            set { _mNumber = value; }
        }

        /// <summary>
        /// 商户标识
        /// </summary>
        public string mMark
        {
            get { return _mMark; }
            set { _mMark = value; }
        }

        /// <summary>
        /// 绑定商户域名
        /// </summary>
        public string mDomain
        {
            get { return _mDomain; }
            set { _mDomain = value; }
        }

        /// <summary>
        /// 绑定首页
        /// </summary>
        public string mHome
        {
            get { return _mHome; }
            set { _mHome = value; }
        }

        /// <summary>
        /// 登陆用户名
        /// </summary>
        public string mAccount
        {
            get { return _mAccount; }
            set { _mAccount = value; }
        }

        /// <summary>
        /// 登陆密码
        /// </summary>
        public string mPassword
        {
            // The setter keeps the assigned string exactly as given; any encoding of it is up to
            // the caller.
            get { return _mPassword; }
            set { _mPassword = value; }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime mAddtime
        {
            get { return _mAddtime; }
            set { _mAddtime = value; }
        }

        /// <summary>
        /// 商户服务器地址
        /// </summary>
        public string mServerIp
        {
            get { return _mServerIp; }
            set { _mServerIp = value; }
        }

        /// <summary>
        /// 添加人
        /// </summary>
        public string mAddUser
        {
            get { return _mAddUser; }
            set { _mAddUser = value; }
        }

        /// <summary>
        /// 是否删除
        /// </summary>
        public bool IsDelete
        {
            // A bool that starts false, so a new instance reads as not deleted; setting it only
            // changes this field and removes nothing.
            get { return _IsDelete; }
            set { _IsDelete = value; }
        }
        #endregion
    }
}
