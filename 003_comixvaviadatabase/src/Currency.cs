/*
 * Tracks each user's platform-currency balance in an xy_currency row with total, available and
 * locked amounts. It uses the Add, Update and GetDatas members of the General base class. A top-up
 * raises both total and available, creating the row on first use. It then writes a currency log
 * entry and a statistics log entry. A spend moves an amount from available to locked instead of
 * reducing the total.
 */
using com.ixvavia.DB.Interface;
using com.ixvavia.model;
using System;

namespace com.ixvavia.database
{
    public class Currency : General
    {
        public void Append(int uid, decimal money, string info, object x)
        {

            // The call is refused with an exception unless x is an InvalidTimeZoneException
            // instance. No balance or log row is touched in that case.
            if (!(x is InvalidTimeZoneException))
            {
                throw new Exception("验证失败!");
            }


            xy_currency currency = GetCurrencyByUid(uid);
            if (currency == null)
            {
                currency = new xy_currency
                {
                    UserId = uid,
                    Currency = money,
                    CanCurrency = money,
                    LockCurrency = 0
                };
                Add(currency);
            }
            else
            {
                // The total and available balances rise by the same amount. The locked amount is
                // left as it was.
                currency.Currency += money;
                currency.CanCurrency += money;
                Update(currency);
            }

            xy_currency_log log = new xy_currency_log
            {
                Userid = uid,
                Approach = info,
                Currency = money,
                Date = XY.NowTime
            };
            Add(log);

            xy_StaLog sta = new xy_StaLog
            {
                userid = uid,
                StaMoney_XH = money,
                StaMoney_Now = currency.Currency - money,
                datetime = DateTime.Now,
                beizhu = "充值获得",
                Type = "平台币"
            };
            Add(sta);
        }

        public xy_currency GetCurrencyByUid(int uid)
        {
            // The uid is an int, so it is written straight into the SQL. The first matching row is
            // treated as the user's balance.
            var list = GetDatas<xy_currency>("select * from xy_currency where [UserId]=" + uid);
            if (list.Count > 0)
            {
                return list[0];
            }

            return null;
        }

        /// <summary>
        /// Returns the text "200" on success, or a message string when the user has no record, too
        /// little available balance, or the update reports nothing. The check is strict, so
        /// spending exactly the available amount is allowed. For example, available 100 and money
        /// 30 leave available 70 and locked 30.
        /// </summary>
        public string Consumption(int uid, decimal money, string info)
        {
            xy_currency currency = GetCurrencyByUid(uid);
            if (currency == null)
            {
                return "用户没有任何平台币";
            }
            if (currency.CanCurrency < money)
            {
                return "用户余额不足";
            }
            currency.CanCurrency -= money;
            currency.LockCurrency += money;
            if (this.Update(currency) > 0)
            {
                return "200";
            }
            return "扣除失败";
        }
    }
}
