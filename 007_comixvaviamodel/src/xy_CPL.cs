/*
 * Holds one cross-platform link entry: a platform user ID, the other side's game, server and
 * platform IDs, a key, a callback string and further key strings. All members are plain
 * pass-through properties, so the class stores these strings exactly as given and performs no
 * signing, lookup or request of its own. It is Serializable, so its private field names are part
 * of the binary form.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_CPL】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理领取页面验证的信息<br/>
    ///		生成时间：2012-11-17 12:45:05<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_CPL : IModelContext
    {
        #region	模型安全代码
        int _ID;
        /// <summary>
        /// PortUid is a string even though the game and server IDs that follow are ints, so callers
        /// must not assume it is numeric.
        /// </summary>
        string _PortUid;
        int _HGameID;
        int _HServerID;
        string _HID;
        /// <summary>
        /// HKey is held as given; this class neither produces nor checks it.
        /// </summary>
        string _HKey;
        string _HCallBack;
        string _UserTo;
        /// <summary>
        /// UserTo and UserKey are independent strings; each setter changes only its own field.
        /// </summary>
        string _UserKey;
        string _BelongsTo;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_CPL()
        {
        }
        /// <summary>
        /// 编号
        /// </summary>
        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        /// <summary>
        /// 用户平台ID
        /// </summary>
        public string PortUid
        {
            get { return _PortUid; }
            set { _PortUid = value; }
        }

        /// <summary>
        /// 对方平台游戏ID
        /// </summary>
        public int HGameID
        {
            get { return _HGameID; }
            set { _HGameID = value; }
        }

        /// <summary>
        /// 对方平台游戏区ID
        /// </summary>
        public int HServerID
        {
            get { return _HServerID; }
            set { _HServerID = value; }
        }

        /// <summary>
        /// 对方平台ID
        /// </summary>
        public string HID
        {
            get { return _HID; }
            set { _HID = value; }
        }

        /// <summary>
        /// 对方平台跳转Key
        /// </summary>
        public string HKey
        {
            get { return _HKey; }
            set { _HKey = value; }
        }

        /// <summary>
        /// 对方平台充值结果回调地址
        /// </summary>
        public string HCallBack
        {
            get { return _HCallBack; }
            set { _HCallBack = value; }
        }

        /// <summary>
        /// 对方平台充值结果验证秘钥
        /// </summary>
        public string UserTo
        {
            get { return _UserTo; }
            set { _UserTo = value; }
        }

        /// <summary>
        /// 接收者
        /// </summary>
        public string UserKey
        {
            get { return _UserKey; }
            set { _UserKey = value; }
        }

        /// <summary>
        /// 备用字段
        /// </summary>
        public string BelongsTo
        {
            get { return _BelongsTo; }
            set { _BelongsTo = value; }
        }
        #endregion
    }
}
