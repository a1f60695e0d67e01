/*
 * Credits a platform-currency order by calling Currency.PayCurrency. It then turns the integer
 * status into the string protocol the card callback expects: "200" when the status is 200, and a
 * failure message for any other value.
 */
using System.Web;
using com.ixvavia.model;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 平台币充值到系统
    /// </summary>
    internal class StationCurrency
    {
        internal string PayStation(OrderManage _order, xy_stationOrder order, HttpRequest Request, HttpResponse Response)
        {
            Currency currency = new Currency();
            int result = currency.PayCurrency(order);
            Log.Info("alipay:平台币充值到系统:" + result);
            if (result == 200)
            {
                return "200";
            }
            else
            {
                return "订单充值失败";
            }
        }
    }
}
