/*
 * Carries one recharge order: order number, user, money and game-currency amounts, creation and
 * payment times and IPs, and raw response strings from the payment and game sides. It also holds a
 * paid flag, a status string, the payment channel, game and server IDs, the player and a currency
 * code. Each property stores and returns its field unchanged, so the class enforces no order
 * lifecycle: status, paid flag and payment time can disagree unless callers update them together.
 * It is Serializable, exposing its private field names to binary serialization.
 */
using System;
using com.ixvavia.DB.Interface;
namespace com.ixvavia.model
{
    /// <summary>
    /// 是对表【xy_order】的类
    /// </summary>
    /// <remarks>
    ///		功能说明：管理用户充值订单信息<br/>
    ///		生成时间：2012-11-17 12:45:05<br/>
    /// </remarks>
    [System.Serializable]
    public class xy_order : IModelContext
    {
        #region	模型安全代码
        int _iD;
        /// <summary>
        /// OrderId is a string separate from the numeric ID; uniqueness is not checked here.
        /// </summary>
        string _orderId;
        int _userId;
        /// <summary>
        /// PayMoney and PayGameMoney are both decimals that start at 0; the game amount is not
        /// derived from the paid amount in this class.
        /// </summary>
        decimal _payMoney;
        decimal _PayGameMoney;
        DateTime _createTime;
        /// <summary>
        /// PayTime stays DateTime.MinValue until set, so an order read from a fresh instance shows
        /// that value rather than a null.
        /// </summary>
        DateTime _payTime;
        string _createIp;
        string _payIp;
        string _payResults;
        /// <summary>
        /// OnPay is independent of Staus; setting one does not update the other.
        /// </summary>
        bool _onPay;
        /// <summary>
        /// Staus is a string, so the documented codes are compared as text: "2" matches, while the
        /// integer 2 would have to be converted first. A new instance holds null here, which is
        /// none of the codes.
        /// </summary>
        string _staus;
        string _payType;
        string _gameResults;
        /// <summary>
        /// gameid and serverid use lower-case names unlike the rest, which matters to any mapping
        /// that matches names case-sensitively.
        /// </summary>
        int _gameid;
        int _serverid;
        string _PostUser;
        string _currCode;
        /// <summary>
        /// 构造函数
        /// </summary>
        public xy_order()
        {
        }
        /// <summary>
        /// 自动编号
        /// </summary>
        public int ID
        {
            get { return _iD; }
            set { _iD = value; }
        }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderId
        {
            get { return _orderId; }
            set { _orderId = value; }
        }

        /// <summary>
        /// 交易用户ID
        /// </summary>
        public int UserId
        {
            get { return _userId; }
            set { _userId = value; }
        }

        /// <summary>
        /// 充值数量
        /// </summary>
        public decimal PayMoney
        {
            get { return _payMoney; }
            set { _payMoney = value; }
        }

        /// <summary>
        /// 充值游戏币数量
        /// </summary>
        public decimal PayGameMoney
        {
            get { return _PayGameMoney; }
            set { _PayGameMoney = value; }
        }

        /// <summary>
        /// 添加时间
        /// </summary>
        public DateTime CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        /// <summary>
        /// 支付时间
        /// </summary>
        public DateTime PayTime
        {
            get { return _payTime; }
            set { _payTime = value; }
        }

        /// <summary>
        /// 用户创建的IP地址
        /// </summary>
        public string CreateIp
        {
            get { return _createIp; }
            set { _createIp = value; }
        }

        /// <summary>
        /// 支付的IP
        /// </summary>
        public string PayIp
        {
            get { return _payIp; }
            set { _payIp = value; }
        }

        /// <summary>
        /// 支付请求返回值
        /// </summary>
        public string PayResults
        {
            get { return _payResults; }
            set { _payResults = value; }
        }

        /// <summary>
        /// 是否支付
        /// </summary>
        public bool OnPay
        {
            get { return _onPay; }
            set { _onPay = value; }
        }

        /// <summary>
        /// 订单状态（0/待付款，1/付款中，2/已付款，3/已退款）
        /// </summary>
        public string Staus
        {
            get { return _staus; }
            set { _staus = value; }
        }

        /// <summary>
        /// 支付接口
        /// </summary>
        public string PayType
        {
            get { return _payType; }
            set { _payType = value; }
        }

        /// <summary>
        /// 游戏发放请求返回值
        /// </summary>
        public string GameResults
        {
            get { return _gameResults; }
            set { _gameResults = value; }
        }

        /// <summary>
        /// 游戏ID
        /// </summary>
        public int gameid
        {
            get { return _gameid; }
            set { _gameid = value; }
        }

        /// <summary>
        /// 服务器ID
        /// </summary>
        public int serverid
        {
            get { return _serverid; }
            set { _serverid = value; }
        }

        /// <summary>
        /// 游戏玩家
        /// </summary>
        public string PostUser
        {
            get { return _PostUser; }
            set { _PostUser = value; }
        }

        /// <summary>
        /// 币种代码
        /// </summary>
        public string CurrCode
        {
            get { return _currCode; }
            set { _currCode = value; }
        }
        #endregion
    }
}
