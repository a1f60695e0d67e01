/*
 * Handles Alipay payment notices. AlipayCall reads the browser return from the query string and
 * answers through CallBackHelp.ShowResults. AlipayCallSyn reads the server notice from the posted
 * form and writes "success" or "fail". Both copy the request parameters into a key-sorted
 * dictionary and pass them to Notify.Verify, which checks an MD5 signature built by Core and
 * AlipayMD5 and asks Alipay to confirm the notify_id. A verified paid notice is routed by order
 * number: a "SON" prefix selects a station-currency order, and any other number selects a game
 * order. A handler result of "200" counts as a completed payment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Web;
using System.Collections.Specialized;
using System.Data;
using com.ixvavia.business.View.Order;
using com.ixvavia.business.Control;
using com.ixvavia.model;

namespace com.ixvavia.business.CallBack
{
    /// <summary>
    /// 功能：支付宝通知处理类
    /// 详细：处理支付宝各接口通知返回
    /// </summary>
    internal class AlipayCallBack
    {
        //支付宝返回
         internal void AlipayCall(HttpRequest Request, HttpResponse Response)
         {
             // The raw query string is logged before any check, so every return visit leaves a
             // trace even when verification later fails.
             Log.Info("alipay:" + Request.QueryString);
             Dictionary<string, string> jsonDic = new Dictionary<string, string>();
             // The parameters come back sorted by key, and the signature string is later built in
             // this key order.
             SortedDictionary<string, string> sPara = GetRequestGet(Request);  //获取GET过来反馈信息

                // An empty query string never reaches verification; the caller gets the "交易签名无效"
                // reply with a null order id.
                if (sPara.Count > 0)//判断是否有带返回参数
                {
                    Notify aliNotify = new Notify();
                    // Request.Params looks the names up across query string, form, cookies and
                    // server variables, while the signed values above come from the query string
                    // alone.
                    bool verifyResult = aliNotify.Verify(sPara, Request.Params["notify_id"], Request.Params["sign"]);
                    //验证开始
                    Log.Info("alipay:验证结果" + verifyResult);
                    if (verifyResult)
                    {//验证成功
                        string out_trade_no = Request.QueryString["out_trade_no"];//获取订单号
                        string trade_no = Request.QueryString["trade_no"];//获取支付宝交易号
                        string trade_status = Request.QueryString["trade_status"].ToUpper();
                        OrderManage naser = new OrderManage();

                        Log.Info("alipay:参数都获取到了,订单号:" + out_trade_no);
                        string errornumber = "";
                        // Only these two statuses lead to order processing; for any other verified
                        // status this method writes no reply at all.
                        if (trade_status == "TRADE_SUCCESS" || trade_status == "TRADE_FINISHED")
                        {
                            // A "SON" prefix marks a station order, whose stored id is the text
                            // after the first three characters, e.g. "SON1024" is looked up as
                            // "1024".
                            if (out_trade_no.StartsWith("SON"))
                            {
                                xy_stationOrder Sorder = naser.Get_S_Order(out_trade_no.Substring(3));
                                errornumber = new StationCurrency().PayStation(naser, Sorder, Request, Response);
                                Log.Info("alipay:平台币充值到系统:" + errornumber);
                            }
                            else
                            {
                                Log.Info("alipay:点卡充值到游戏");
                                xy_order order = naser.GetOrder(out_trade_no);
                                errornumber = new PayGame().GamePay(naser, order, Request, Response);
                            }
                            // Both payment handlers report success with the string "200"; any
                            // other value, including an empty string, takes the failure branch.
                            if (errornumber == "200")
                            {
                                // PayEnd is called only after a payment has been applied.
                                SystemSecurity.PayEnd(XY.ClientIp);
                                jsonDic = new Dictionary<string, string>();
                                jsonDic.Add("pay", "on");
                                // On success the prefix is stripped again, so a station order is
                                // reported by its stored id, and isgame tells the page which kind
                                // of order it was.
                                jsonDic.Add("orderid", out_trade_no.StartsWith("SON") ? out_trade_no.Substring(3) : out_trade_no);
                                jsonDic.Add("msg", "充值成功");
                                jsonDic.Add("isgame", out_trade_no.StartsWith("SON") ? "order" : "game");

                                CallBackHelp.ShowResults(Response, jsonDic);
                            }
                            else
                            {
                                jsonDic = new Dictionary<string, string>();
                                jsonDic.Add("pay", "off");
                                jsonDic.Add("msg", "支付失败");
                                // The failure reply echoes the raw out_trade_no, prefix included,
                                // unlike the success reply above.
                                jsonDic.Add("orderid", Request.QueryString["out_trade_no"]);
                                jsonDic.Add("isgame", out_trade_no.StartsWith("SON") ? "order" : "game");

                                CallBackHelp.ShowResults(Response, jsonDic);
                            }
                        }
                    }
                    else
                    {//验证失败
                        //新建回显对象
                        jsonDic = new Dictionary<string, string>();
                        // A failed check still echoes the claimed order number, but no order is
                        // looked up or changed.
                        jsonDic.Add("pay", "off");
                        jsonDic.Add("msg", "验证失败");
                        jsonDic.Add("orderid", Request.QueryString["out_trade_no"]);


                        CallBackHelp.ShowResults(Response, jsonDic);
                    }
                }
                else
                {
                    //新建回显对象
                    jsonDic = new Dictionary<string, string>();
                    jsonDic.Add("pay", "off");
                    jsonDic.Add("msg", "交易签名无效");
                    jsonDic.Add("orderid", Request.QueryString["out_trade_no"]);

                    CallBackHelp.ShowResults(Response, jsonDic);
                }
        }
         internal void AlipayCallSyn(HttpRequest Request, HttpResponse Response)
         {
             // Same routing as AlipayCall, but all values come from the posted form, and the reply
             // is a bare word written to the response rather than a result page.
             Log.Info("alipay:异步:" + Request.Form);
             SortedDictionary<string, string> sPara = GetRequestPost(Request);
             if (sPara.Count > 0)//判断是否有带返回参数
             {
                 Notify aliNotify = new Notify();
                 // Both the signed parameters and notify_id/sign are taken from the form, so the
                 // query string plays no part here.
                 bool verifyResult = aliNotify.Verify(sPara, Request.Form["notify_id"], Request.Form["sign"]);
                 if (verifyResult)//验证成功
                 {
                     string out_trade_no = Request.Form["out_trade_no"];

                     //支付宝交易号
                     string trade_no = Request.Form["trade_no"];

                     //交易状态
                     string trade_status = Request.Form["trade_status"];

                     Log.Info("alipay:异步:参数都获取到了,订单号:" + out_trade_no);
                     string errornumber = "";
                     // trade_status is compared as sent, without the upper-casing AlipayCall
                     // applies, so the match is case-sensitive.
                     bool paid = trade_status == "TRADE_SUCCESS" || trade_status == "TRADE_FINISHED";
                     if (paid)
                     {
                         // Any exception from order lookup or payment is only logged by stack
                         // trace; errornumber then stays empty and the reply below becomes "fail".
                         try
                         {
                             OrderManage naser = new OrderManage();
                             if (out_trade_no.StartsWith("SON"))
                             {
                                 xy_stationOrder Sorder = naser.Get_S_Order(out_trade_no.Substring(3));
                                 errornumber = new StationCurrency().PayStation(naser, Sorder, Request, Response);
                                 Log.Info("alipay:异步:平台币充值到系统:" + errornumber);
                             }
                             else
                             {
                                 xy_order order = naser.GetOrder(out_trade_no);
                                 errornumber = new PayGame().GamePay(naser, order, Request, Response);
                             }
                         }
                         catch (Exception e )
                         {
                             Log.Info("alipay:异步:到游戏:" + e.StackTrace);
                         }
                     }

                     // A verified notice with any other status is acknowledged with "success"
                     // without touching an order; a paid notice gets "success" only when the
                     // handler returned "200".
                     if (!paid || errornumber == "200")
                     {
                         Log.Info("alipay:异步:成功");
                         Response.Write("success");
                     }
                     else
                     {
                         Log.Info("alipay:异步:失败");
                         Response.Write("fail");
                     }
                 }
                 else//验证失败
                 {
                     Log.Info("alipay:异步:验证失败");
                     Response.Write("fail");
                 }
             }
             else
             {
                 Log.Info("alipay:异步:无通知参数");
                 Response.Write("无通知参数");
             }
         }
         /// <summary>
         /// Copies every form field into a SortedDictionary; a nameless field would give a null
         /// key, which SortedDictionary.Add rejects with an exception.
         /// </summary>
         private SortedDictionary<string, string> GetRequestPost(HttpRequest Request)
         {
             int i = 0;
             SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
             NameValueCollection coll;
             coll = Request.Form;
             String[] requestItem = coll.AllKeys;

             for (i = 0; i < requestItem.Length; i++)
             {
                 sArray.Add(requestItem[i], Request.Form[requestItem[i]]);
             }

             return sArray;
         }

         /// <summary>
         /// The query-string twin of GetRequestPost, with the same ordering and the same exception
         /// on a nameless entry.
         /// </summary>
         private SortedDictionary<string, string> GetRequestGet(HttpRequest Request)
         {
             int i = 0;
             SortedDictionary<string, string> sArray = new SortedDictionary<string, string>();
             NameValueCollection coll;
             coll = Request.QueryString;

             String[] requestItem = coll.AllKeys;

             for (i = 0; i < requestItem.Length; i++)
             {
                 sArray.Add(requestItem[i], Request.QueryString[requestItem[i]]);
             }
             return sArray;
         }
        /// <summary>
        /// 支付宝通知处理类
        /// </summary>
         public class Notify
        {

            /// <summary>
            /// These four settings are read once per Notify instance in the constructor, so a
            /// changed setting is only picked up by the next new Notify.
            /// </summary>
            private string _partner = "";
            private string _key = "";
            private string _input_charset = "";
            private string _sign_type = "";

            /// <summary>
            /// The charset is lower-cased for Encoding.GetEncoding, and the sign type upper-cased
            /// so that a configured "md5" still reaches the "MD5" case.
            /// </summary>
            public Notify()
            {
                //获取基础信息
                _partner = app.Setting("alipay_partner").Trim();
                _key = app.Setting("alipay_key").Trim();
                _input_charset = app.Setting("alipay_input_charset").Trim().ToLower();
                _sign_type = app.Setting("alipay_sign_type").Trim().ToUpper();
            }

            private string Https_veryfy_url = "https://mapi.alipay.com/gateway.do?service=notify_verify&";

            /// <summary>
            /// 验证消息是否是支付宝发出的合法消息
            /// </summary>
            /// <param name="inputPara">通知返回参数数组</param>
            /// <param name="notify_id">通知验证ID</param>
            /// <param name="sign">支付宝生成的签名结果</param>
            /// <returns>验证结果</returns>
            public bool Verify(SortedDictionary<string, string> inputPara, string notify_id, string sign)
            {
                //获取是否是支付宝服务器发来的请求的验证结果
                bool isSign = GetSignVeryfy(inputPara, sign);
                string responseTxt = "true";
                if (notify_id != null && notify_id != "")
                {
                    responseTxt = GetResponseTxt(notify_id);
                }

                Log.Info("alipay:responsetTxt:" + responseTxt);
                Log.Info("alipay:isSign:" + isSign);
                //判断responsetTxt是否为true，isSign是否为true
                //responsetTxt的结果不是true，与服务器设置问题、合作身份者ID、notify_id一分钟失效有关
                //isSign不是true，与安全校验码、请求时的参数格式（如：带自定义参数等）、编码格式有关
                if (responseTxt == "true" && isSign)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            /// <summary>
            /// 获取返回时的签名验证结果
            /// </summary>
            /// <param name="inputPara">通知返回参数数组</param>
            /// <param name="sign">对比的签名结果</param>
            /// <returns>签名验证结果</returns>
            private bool GetSignVeryfy(SortedDictionary<string, string> inputPara, string sign)
            {
                //过滤空值、sign与sign_type参数
                Dictionary<string, string> sPara = new Dictionary<string, string>();
                // Removes sign, sign_type and empty values, so the digest covers only the business
                // parameters.
                sPara = Core.FilterPara(inputPara);

                //获取待签名字符串
                string preSignStr = Core.CreateLinkString(sPara);
                //获得签名验证结果

                bool isSign = false;
                // A missing or empty sign means the check fails before any hashing is done.
                if (sign != null && sign != "")
                {
                    // MD5 is the only sign type handled; any other configured value leaves isSign
                    // false, so every notice fails verification.
                    switch (_sign_type)
                    {
                        case "MD5":
                            isSign = AlipayMD5.Verify(preSignStr, sign, _key, _input_charset);
                            break;
                        default:
                            break;
                    }
                }
                return isSign;
            }

            /// <summary>
            /// 获取是否是支付宝服务器发来的请求的验证结果
            /// </summary>
            /// <param name="notify_id">通知验证ID</param>
            /// <returns>验证结果</returns>
            private string GetResponseTxt(string notify_id)
            {
                // The partner id and notify_id are appended to the verify address as they stand,
                // without URL encoding.
                string veryfy_url = Https_veryfy_url + "partner=" + _partner + "&notify_id=" + notify_id;

                //获取远程服务器ATN结果，验证是否是支付宝服务器发来的请求

                string responseTxt = Get_Http(veryfy_url, 120000);

                return responseTxt;
            }

            /// <summary>
            /// Returns the response body as one string. The timeout is in milliseconds, so the
            /// 120000 passed by GetResponseTxt is two minutes.
            /// </summary>
            private string Get_Http(string strUrl, int timeout)
            {
                string strResult;
                try
                {

                    HttpWebRequest myReq = (HttpWebRequest)HttpWebRequest.Create(strUrl);

                    myReq.Timeout = timeout;

                    using (HttpWebResponse HttpWResp = (HttpWebResponse)myReq.GetResponse())

                    using (Stream myStream = HttpWResp.GetResponseStream())

                    using (StreamReader sr = new StreamReader(myStream, Encoding.Default))
                    {

                    StringBuilder strBuilder = new StringBuilder();

                    // Lines are appended without their line breaks, so a body of "true" followed
                    // by a newline comes back as exactly "true".
                    while (-1 != sr.Peek())

                    {
                        strBuilder.Append(sr.ReadLine());
                    }

                    strResult = strBuilder.ToString();
                    }
                }
                catch (Exception exp)
                {
                    // Any network or HTTP error becomes a message beginning with "错误：", which can
                    // never equal "true", so Verify then returns false.
                    strResult = "错误：" + exp.Message;
                }

                return strResult;
            }
        }

        /// <summary>
        /// 功能：MD5加密
        /// 详细：签名、验证
        /// </summary>
         public sealed class AlipayMD5
        {

            /// <summary>
            /// 签名字符串
            /// </summary>
            /// <param name="prestr">需要签名的字符串</param>
            /// <param name="key">密钥</param>
            /// <param name="_input_charset">编码格式</param>
            /// <returns>签名结果</returns>
            public static string Sign(string prestr, string key, string _input_charset)
            {
                StringBuilder sb = new StringBuilder(32);

                // The key is appended to the parameter string before hashing; it is never sent as
                // a parameter.
                prestr = prestr + key;

                //MD5签名
                MD5 md5 = new MD5CryptoServiceProvider();
                byte[] t = md5.ComputeHash(Encoding.GetEncoding(_input_charset).GetBytes(prestr));
                for (int i = 0; i < t.Length; i++)
                {
                    // Each byte becomes two lowercase hex digits (0x0A gives "a", padded to "0a"),
                    // so the digest is always 32 characters.
                    sb.Append(t[i].ToString("x").PadLeft(2, '0'));
                }

                return sb.ToString();

            }

            /// <summary>
            /// 验证签名
            /// </summary>
            /// <param name="prestr">需要签名的字符串</param>
            /// <param name="sign">签名结果</param>
            /// <param name="key">密钥</param>
            /// <param name="_input_charset">编码格式</param>
            /// <returns>验证结果</returns>
            public static bool Verify(string prestr, string sign, string key, string _input_charset)
            {
                string mysign = Sign(prestr, key, _input_charset);
                // The comparison is exact and case-sensitive, so a sign sent in uppercase hex
                // fails even if it encodes the same digest.
                if (mysign == sign)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// 功能：支付宝接口公用函数类
        /// 详细：该类是请求、通知返回两个文件所调用的公用函数核心处理文件
        /// </summary>
        public class Core
        {
            /// <summary>
            /// 除去数组中的空值和签名参数
            /// </summary>
            /// <param name="dicArrayPre">过滤前的参数组</param>
            /// <returns>过滤后的参数组</returns>
             public static Dictionary<string, string> FilterPara(SortedDictionary<string, string> dicArrayPre)
            {
                Dictionary<string, string> dicArray = new Dictionary<string, string>();
                foreach (KeyValuePair<string, string> temp in dicArrayPre)
                {
                    // Key names are matched case-insensitively. For {a=1, b="", sign=x,
                    // SIGN_TYPE=MD5} only a=1 is kept.
                    if (temp.Key.ToLower() != "sign" && temp.Key.ToLower() != "sign_type" && temp.Value != "" &&temp.Value!=null)
                    {
                        dicArray.Add(temp.Key, temp.Value);
                    }
                }
                return dicArray;
            }
            /// <summary>
            /// 把数组所有元素，按照“参数=参数值”的模式用“&”字符拼接成字符串
            /// </summary>
            /// <param name="dicArray">需要拼接的数组</param>
            /// <returns>拼接完成以后的字符串</returns>
             public static string CreateLinkString(Dictionary<string, string> dicArray)
            {
                StringBuilder prestr = new StringBuilder();
                foreach (KeyValuePair<string, string> temp in dicArray)
                {
                    // Each pair is joined as key=value& with values unencoded, so {a=1, b=2} first
                    // becomes "a=1&b=2&".
                    prestr.Append(temp.Key + "=" + temp.Value + "&");
                }

                //去掉最後一個&字符
                int nLen = prestr.Length;
                // Drops the trailing "&". With an empty dictionary the length is zero and Remove
                // throws ArgumentOutOfRangeException.
                prestr.Remove(nLen - 1, 1);

                return prestr.ToString();
            }
            /// <summary>
            /// 把数组所有元素，按照“参数=参数值”的模式用“&”字符拼接成字符串，并对参数值做urlencode
            /// </summary>
            /// <param name="dicArray">需要拼接的数组</param>
            /// <returns>拼接完成以后的字符串</returns>
             public static string CreateLinkStringUrlencode(Dictionary<string, string> dicArray, Encoding code)
            {
                StringBuilder prestr = new StringBuilder();
                foreach (KeyValuePair<string, string> temp in dicArray)
                {
                    // Only values are URL-encoded, using the supplied encoding; keys are copied as
                    // they are.
                    prestr.Append(temp.Key + "=" + HttpUtility.UrlEncode(temp.Value, code) + "&");
                }

                //去掉最後一個&字符
                int nLen = prestr.Length;
                prestr.Remove(nLen - 1, 1);

                return prestr.ToString();
            }
            /// <summary>
            /// 写日志，方便测试
            /// </summary>
            /// <param name="sWord">要写入日志里的文本内容</param>
             public static void LogResult(string sWord)
            {
                // The file goes into the "log" folder under the application root. Colons are
                // removed from the current time text because Windows file names cannot contain
                // them.
                string _path = HttpContext.Current.Server.MapPath("log");
                _path = _path + "\\" + DateTime.Now.ToString().Replace(":", "") + ".txt";
                // The file is opened with append set to false, so two calls within the same second
                // overwrite the same file.
                StreamWriter sw = new StreamWriter(_path, false, System.Text.Encoding.Default);
                sw.Write(sWord);
                sw.Close();
            }
            /// <summary>
            /// 获取文件的md5摘要
            /// </summary>
            /// <param name="sFile">文件流</param>
            /// <returns>MD5摘要结果</returns>
             public static string GetAbstractToMD5(Stream sFile)
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                // Hashes the stream from its current position to its end, and leaves the position
                // at the end.
                byte[] bResult = md5.ComputeHash(sFile);
                StringBuilder sb = new StringBuilder(32);
                for (int i = 0; i < bResult.Length; i++)
                {
                    sb.Append(bResult[i].ToString("x").PadLeft(2, '0'));
                }
                return sb.ToString();
            }

            /// <summary>
            /// 获取文本的md5摘要
            /// </summary>
            /// <param name="dataFile">文本数据</param>
            /// <returns>MD5摘要结果</returns>
            public static string GetAbstractToMD5(byte[] dataFile)
            {
                MD5 md5 = new MD5CryptoServiceProvider();
                // Uses the same lowercase 32-character hex rendering as AlipayMD5.Sign, but
                // without appending any key.
                byte[] bResult = md5.ComputeHash(dataFile);
                StringBuilder sb = new StringBuilder(32);
                for (int i = 0; i < bResult.Length; i++)
                {
                    sb.Append(bResult[i].ToString("x").PadLeft(2, '0'));
                }
                return sb.ToString();
            }
        }
    }
}
