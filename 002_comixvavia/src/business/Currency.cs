/*
 * Business wrapper over the currency data layer. PayCurrency settles a platform-currency top-up
 * order and credits the user's balance, GetMoney reads a user's balance, and Update and Add pass
 * records through. The data-layer objects live in fields that only PayCurrency and GetMoney
 * create. Update and Add therefore need one of those two called first on the same instance.
 */
using System;
using System.Web;
using System.Security.Cryptography;

using com.ixvavia.business.Control;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Games;

using com.ixvavia.model;
using com.ixvavia.database;


namespace com.ixvavia.business
{
    /// <summary>
    /// 货币清单
    /// </summary>
    public class Currency
    {
        /// <summary>
        /// 货币充值
        /// </summary>
        /// <param name="order"></param>
        public int PayCurrency(xy_stationOrder order)
        {
            _currencyOrder = new CurrencyOrder();
            _currency = new com.ixvavia.database.Currency();
            var uer = new com.ixvavia.business.View.Account.Account().GetUserByAccount(order.UserId);
            // Returns -200 when the order's user account is not found, before the order is
            // touched.
            if (uer == null) return -200;
            // An order already marked paid returns 200 at once. Because the order is marked and
            // saved before the balance is credited, a repeated call does not credit twice.
            if (order.OrderState) { return 200; }
            order.PayIp = XY.ClientIp;
            order.PayDate = XY.NowTime;
            order.PayResults = "已完结";
            order.OrderState = true;
            _currencyOrder.Update(order);
            try
            {
                // Logging failures are swallowed so they cannot stop the credit below.
                Log.Info(string.Format("平台币货币溢价{0} {1}", order.OrderId, order.CurrCode));
            }
            catch { }

            _currency.Append(uer.ID, order.VMoney, "充值获得", new InvalidTimeZoneException());

            return 200;
        }

        public xy_currency GetMoney(int uid)
        {
            _currency = new com.ixvavia.database.Currency();
            return _currency.GetCurrencyByUid(uid);
        }

        internal void Update(xy_currency udc)
        {
            _currency.Update(udc);
        }

        internal void Add(xy_currency curr)
        {
            // After the currency row is added, a starting log row with zero amounts is written for
            // the same user.
            _currency.Add(curr);
            xy_StaLog dco = new xy_StaLog
            {
                userid = curr.UserId,
                StaMoney_XH = 0.0M,
                StaMoney_Now = 0.0M,
                datetime = System.DateTime.Now,
                beizhu = "建立数据",
                Type = "建立数据"
            };
            _currency.Update(dco);
        }
        private com.ixvavia.database.Currency _currency = null;
        private CurrencyOrder _currencyOrder = null;
    }
}
