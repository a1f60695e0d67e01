using System.Collections.Generic;
using System.Text;
using System.Web;

namespace com.ixvavia.business.CallBack.ShenPay
{
    /// <summary>
    /// 盛付通 支付请求: a B2CPayment form signed MD5(the field values in order + key), upper-case,
    /// with the settings pay_shenpay_url, pay_shenpay_merid, pay_shenpay_key, pay_shenpay_notify
    /// (server notice, answered by SENPay) and pay_shenpay_return (the player's way back).
    /// </summary>
    public class ShenPayServer
    {
        public void Pay(string orderId, decimal money, string bankCode, Dictionary<string, string> param, HttpContext context)
        {
            string now = XY.NowTime.ToString("yyyyMMddHHmmss");
            var fields = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>("Name", "B2CPayment"),
                new KeyValuePair<string, string>("Version", "V4.1.1.1.1"),
                new KeyValuePair<string, string>("Charset", "UTF-8"),
                new KeyValuePair<string, string>("MsgSender", app.Setting("pay_shenpay_merid")),
                new KeyValuePair<string, string>("SendTime", now),
                new KeyValuePair<string, string>("OrderNo", orderId),
                new KeyValuePair<string, string>("OrderAmount", money.ToString("0.00")),
                new KeyValuePair<string, string>("OrderTime", now),
                new KeyValuePair<string, string>("PayType", bankCode),
                new KeyValuePair<string, string>("PageUrl", app.Setting("pay_shenpay_return")),
                new KeyValuePair<string, string>("NotifyUrl", app.Setting("pay_shenpay_notify")),
                new KeyValuePair<string, string>("ProductName", orderId),
                new KeyValuePair<string, string>("BuyerIp", XY.ClientIp),
                new KeyValuePair<string, string>("SignType", "MD5")
            };
            var data = new StringBuilder();
            foreach (var f in fields) data.Append(f.Value);
            fields.Add(new KeyValuePair<string, string>("SignMsg", XY.MD5(data + app.Setting("pay_shenpay_key")).ToUpper()));

            context.Response.Clear();
            context.Response.Write(com.ixvavia.pays.Recharge.AutoPostForm("shenpay", app.Setting("pay_shenpay_url"), fields));
            context.Response.End();
        }
    }
}
