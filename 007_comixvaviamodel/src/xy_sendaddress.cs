/*
 * Holds one shipping address for a user as serializable pass-through properties: name, address,
 * phone and postal-code strings with a default flag.
 */
using System;
using System.Linq.Expressions;
using com.ixvavia.DB.Interface;


namespace com.ixvavia.model
{
    /// <summary>
    /// 收货地址
    /// </summary>
    [Serializable]
    public partial class xy_sendaddress : IModelContext
    {
        public int ID//ID
        {
            get { return this._ID; }
            set { this._ID = value; }
        }
        public int uID//uid
        {
            get { return this._uID; }
            set { this._uID = value; }
        }
       public string name//收件人姓名
        {
            get { return this._name; }
            set { this._name = value; }
        }
       public string address//地址
        {
            get { return this._address; }
            set { this._address = value; }
        }
       public string phone//电话
        {
            get { return this._phone; }
            set { this._phone = value; }
        }
       /// <summary>
       /// The postal code is a string, so leading zeros are kept.
       /// </summary>
       public string zcode//邮政编码
        {
            get { return this._zcode; }
            set { this._zcode = value; }
        }
       /// <summary>
       /// Setting isdefault to true on one address does not clear it on the user's other addresses;
       /// keeping a single default is up to callers.
       /// </summary>
       public bool isdefault//是否默认
        {
            get { return this._isdefault; }
            set { this._isdefault = value; }
        }

    }
}
