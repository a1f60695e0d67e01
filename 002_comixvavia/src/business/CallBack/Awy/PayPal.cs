/*
 * Handles PayPal payment callbacks for two kinds of orders. An item number starting with "SON"
 * names a platform-currency order, and its id follows the prefix; any other item number names a
 * game order. With syn true, the request is a server notification: it is confirmed by posting its
 * raw body back to PayPal (IPN) and by checking the receiving business. With syn false, it is the
 * buyer's return, confirmed by a PDT lookup of the tx token. Amounts are converted with MoneyBit
 * before Paid compares them to the reported gross, and orders are then handed to StationCurrency
 * or PayGame.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using com.ixvavia.business.View.Order;
using System.Net;
using System.IO;
using System.Globalization;

namespace com.ixvavia.business.CallBack.Awy
{
    public class PayPal
    {
        /// <summary>
        /// The syn branch answers PayPal with plain text, while the other branch renders a result
        /// page through CallBackHelp; when verification fails, neither branch writes anything.
        /// </summary>
        public void CallBack(HttpContext context, bool syn)
        {

            Log.Debug("PAYPAL 所有参数:" + context.Request.Params);

            bool result = false;

            if (syn)
            {
                // IPN verification must pass first, then a case-insensitive match of the business
                // field against the paypal_business setting.
                result = IPN() && string.Equals(context.Request.Params["business"], app.Setting("paypal_business"), StringComparison.OrdinalIgnoreCase);

                if (result)
                {
                    // This branch takes the order number from item_name, while the PDT branch
                    // takes it from item_number.
                    var itemnumber = context.Request.Params["item_name"];

                    OrderManage order = new OrderManage();

                    string success = "";

                    if (itemnumber.StartsWith("SON"))
                    {
                        var s_order = order.Get_S_Order(itemnumber.Substring(3));

                        // Stored amounts are converted by the order's currency rate first, so Paid
                        // checks the reported gross against the converted total, not the stored
                        // one.
                        s_order.PayMoney = MoneyBit(s_order.PayMoney, s_order.CurrCode);

                        s_order.VMoney = MoneyBit(s_order.VMoney, s_order.CurrCode);

                        success = Paid(context.Request.Params["payment_status"], context.Request.Params["mc_gross"], s_order.PayMoney) ? new StationCurrency().PayStation(order, s_order, context.Request, context.Response) : "FAIL";

                        Log.Info("alipay:平台币充值到系统:" + success);
                    }
                    else
                    {

                        // The unconverted PayGameMoney is kept in naMoney because the amount
                        // written back after payment is derived from it, not from the converted
                        // value.
                        var _order = order.GetOrder(itemnumber);
                        var havemoney = _order.PayMoney;
                        var naMoney = _order.PayGameMoney;
                        _order.PayMoney = MoneyBit(_order.PayMoney, _order.CurrCode);
                        _order.PayGameMoney = MoneyBit(_order.PayGameMoney, _order.CurrCode);


                        if (!Paid(context.Request.Params["payment_status"], context.Request.Params["mc_gross"], _order.PayMoney))
                        {
                            success = "FAIL";
                        }
                        else if (!_order.OnPay)
                        {
                            // Crediting happens only while OnPay is false; a repeated notification
                            // for an order already marked paid falls to the last branch and is
                            // acknowledged as success without paying again.
                            success = new PayGame().GamePay(order, _order, context.Request, context.Response);
                            var curr_code_val = XY.ToInt(app.Setting("curr_na_" + _order.CurrCode.ToString()));

                            // The stored game amount becomes the original value times the integer
                            // curr_na_ setting for the order's currency, for example naMoney 100
                            // with a setting of 10 stores 1000, and order.Update persists it.
                            _order.PayGameMoney = naMoney * curr_code_val;

                            order.Update(_order);
                        }
                        else
                        {
                            success = "200";
                        }
                    }


                    // A "200" result code is reported to PayPal as SUCCESS; any other code,
                    // including FAIL, is written back as is.
                    if (success == "200")
                    {
                        context.Response.Write("SUCCESS");
                    }
                    else
                    {
                        context.Response.Write(success);
                    }
                }
            }
            else
            {
                // PDT already checked the item number, the business and, for SON orders, the paid
                // amount, so this branch does not call Paid again.
                result = PDT(context);

                if (result)
                {
                    var itemnumber = context.Request.Params["item_number"];

                    OrderManage order = new OrderManage();

                    string success = "";

                    if (itemnumber.StartsWith("SON"))
                    {
                        var s_order = order.Get_S_Order(itemnumber.Substring(3));

                        s_order.PayMoney = MoneyBit(s_order.PayMoney, s_order.CurrCode);

                        s_order.VMoney = MoneyBit(s_order.VMoney, s_order.CurrCode);

                        success = new StationCurrency().PayStation(order, s_order, context.Request, context.Response);

                        Log.Info("alipay:平台币充值到系统:" + success);
                    }
                    else
                    {
                        // Game orders are only reported here; they are credited on the
                        // notification path.
                        success = "200";
                    }


                    // The orderid shown drops the SON prefix, and isgame tells the result page
                    // which kind of order it was.
                    Dictionary<string, string> dic = new Dictionary<string, string>();

                    if (success == "200")
                    {
                        dic.Add("pay", "on");
                        dic.Add("orderid", itemnumber.StartsWith("SON") ? itemnumber.Substring(3) : itemnumber);
                        dic.Add("msg", "充值成功");
                        dic.Add("isgame", itemnumber.StartsWith("SON") ? "order" : "game");

                        CallBackHelp.ShowResults(context.Response, dic);

                    }
                    else
                    {
                        dic.Add("pay", "off");
                        dic.Add("orderid", itemnumber.StartsWith("SON") ? itemnumber.Substring(3) : itemnumber);
                        dic.Add("msg", "充值失败");
                        dic.Add("isgame", itemnumber.StartsWith("SON") ? "order" : "game");

                        CallBackHelp.ShowResults(context.Response, dic);
                    }
                }
            }

        }


        /// <summary>
        /// Posts the callback's raw body to the paypal_webscr_url setting with cmd=_notify-validate
        /// appended; only the exact reply VERIFIED counts, and any exception is logged and treated
        /// as unverified.
        /// </summary>
        private bool IPN()
        {
            try
            {
                Log.Debug("PAYPAL 异步:");

                var webscrurl = app.Setting("paypal_webscr_url");

                HttpWebRequest Req = (HttpWebRequest)WebRequest.Create(webscrurl);

                Req.Method = "POST";

                Req.ContentType = "application/x-www-form-urlencoded";

                byte[] param = HttpContext.Current.Request.BinaryRead(HttpContext.Current.Request.ContentLength);

                string strRequest = Encoding.ASCII.GetString(param);

                string strSend = strRequest + "&cmd=_notify-validate";

                // The body is written as ASCII, so its character count equals the byte count
                // declared as ContentLength.
                Req.ContentLength = strSend.Length;

                StreamWriter sw = new StreamWriter(Req.GetRequestStream(), Encoding.ASCII);

                sw.Write(strSend);

                sw.Close();

                StreamReader sr = new StreamReader(Req.GetResponse().GetResponseStream());

                string strResponse = sr.ReadToEnd();
                sr.Close();

                Log.Debug("PAYPAL 异步 值:" + strResponse);

                if (strResponse == "VERIFIED")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Log.Debug("PAYPAL 异步异常:" + ex.StackTrace);

                return false;
            }
        }

        /// <summary>
        /// Asks PayPal for the transaction named by the tx parameter using the paypal_auth_token
        /// setting; the reply must begin with SUCCESS, followed by key=value lines.
        /// </summary>
        private bool PDT(HttpContext context)
        {
            try
            {
                Log.Debug("PAYPAL 同步:");
                var tx = context.Request.Params["tx"];

                var at = app.Setting("paypal_auth_token");

                string strFormValues = "cmd=_notify-synch" + "&tx=" + tx + "&at=" + at;

                string strNewValue;

                string webscrurl = app.Setting("paypal_webscr_url");

                //PDT验证     
                HttpWebRequest TransRequest = (HttpWebRequest)WebRequest.Create(webscrurl);

                TransRequest.Method = "POST";

                TransRequest.ContentType = "application/x-www-form-urlencoded";

                byte[] param = Encoding.UTF8.GetBytes(strFormValues);

                strNewValue = Encoding.ASCII.GetString(param);

                TransRequest.ContentLength = strNewValue.Length;

                StreamWriter swTrans = new StreamWriter(TransRequest.GetRequestStream(), Encoding.ASCII);

                swTrans.Write(strNewValue);

                swTrans.Close();

                StreamReader srTrans = new StreamReader(TransRequest.GetResponse().GetResponseStream());

                string strResponse = (srTrans.ReadToEnd());
                srTrans.Close();

                Log.Debug("PAYPAL 同步 值:" + strResponse);


                if (strResponse.StartsWith("SUCCESS"))
                {
                    var itemnumber = context.Request.Params["item_number"];
                    var values = new Dictionary<string, string>();

                    foreach (var line in strResponse.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // Splitting at the first '=' only keeps values that contain '=' intact;
                        // lines without '=', such as the SUCCESS header, are skipped.
                        var pair = line.Trim().Split(new char[] { '=' }, 2);

                        if (pair.Length == 2)
                        {
                            values[pair[0]] = HttpUtility.UrlDecode(pair[1]);
                        }
                    }

                    string item, status, gross, business;
                    // The reply must repeat the request's item_number and name the configured
                    // business; a missing key fails the check.
                    if (!values.TryGetValue("item_number", out item) || item != itemnumber
                        || !values.TryGetValue("business", out business) || !string.Equals(business, app.Setting("paypal_business"), StringComparison.OrdinalIgnoreCase))
                    {
                        return false;
                    }

                    // Game orders need no amount check here because this path does not credit
                    // them.
                    if (!itemnumber.StartsWith("SON"))
                    {
                        return true;
                    }

                    // A missing status or gross stays null, which Paid rejects.
                    values.TryGetValue("payment_status", out status);
                    values.TryGetValue("mc_gross", out gross);
                    var s_order = new OrderManage().Get_S_Order(itemnumber.Substring(3));

                    return Paid(status, gross, MoneyBit(s_order.PayMoney, s_order.CurrCode));
                }

                return false;
            }
            catch (Exception ex)
            {
                Log.Debug("PAYPAL 同步异常:" + ex.StackTrace);
                return false;
            }
        }


        /// <summary>
        /// Requires status Completed and a gross, parsed with invariant culture, of at least the
        /// total rounded to two places; for a total of 9.999 the bar is 10.00, so a gross of 9.99
        /// fails and 10.00 passes.
        /// </summary>
        private bool Paid(string status, string gross, decimal total)
        {
            decimal amount;
            return status == "Completed"
                && decimal.TryParse(gross, NumberStyles.Number, CultureInfo.InvariantCulture, out amount)
                && amount >= decimal.Round(total, 2);
        }

        /// <summary>
        /// Multiplies the amount by the decimal in the setting curr_na_ plus the currency code, so
        /// 20 at a rate of 0.5 gives 10; if the setting cannot be parsed, the amount is returned
        /// unchanged.
        /// </summary>
        private decimal MoneyBit(decimal money, string code)
        {
            try
            {
                var hl = decimal.Parse(app.Setting("curr_na_" + code));

                return money * hl;

            }
            catch (Exception )
            {
                return money;
            }
        }


    }
}
