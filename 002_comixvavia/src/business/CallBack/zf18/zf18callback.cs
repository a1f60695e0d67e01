/*
 * Handles the zf18 payment notification. It rebuilds the signed query string from the configured
 * customer id and key plus the sdpayno and sdcustomno parameters, and compares its MD5 with sign,
 * ignoring case. When state is "1", it checks the reported ordermoney against the stored order
 * before crediting it. Ids starting with "SON" go to the station-currency order path, and all
 * others go to the game order path. isSyn equal to "syn" gets plain-text replies, and any other
 * value gets a result page.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Security.Cryptography;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
namespace com.ixvavia.business.CallBack.zf18
{
	public class zf18callback
	{
		public void CallBack(HttpContext context, string isSyn)
		{
			Log.Info("zf18:" + context.Request.Params);
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			string a = context.Request.Params["state"];
			string s = app.Setting("pay_zf10_sid");
			string text = context.Request.Params["sdpayno"];
			string text2 = context.Request.Params["sdcustomno"];
			string text3 = context.Request.Params["ordermoney"];
			string channelno = context.Request.Params["channelno"];
			string text4 = app.Setting("pay_zf10_key");
			// The fields appear in exactly this order, customerid, sdpayno, sdcustomno, then key,
			// each written as name=value and joined by ampersands.
			string text5 = string.Format("customerid={0}&sdpayno={1}&sdcustomno={2}&key={3}", new object[]
			{
				s,
				text,
				text2,
				text4
			});
			string b = context.Request.Params["sign"];
			string text6 = XY.MD5(text5);
			if (!string.Equals(b, text6, StringComparison.OrdinalIgnoreCase))
			{
				if (isSyn == "syn")
				{
					Log.Info("zf18:签名不一致,mysign:" + text6 + "  sign:" + b);
					context.Response.Write("签名不一致");
				}
				else
				{
					dictionary.Add("pay", "off");
					dictionary.Add("msg", "验证失败");
					dictionary.Add("orderid", "");
					CallBackHelp.ShowResults(context.Response, dictionary);
				}
				return;
			}
			if (a == "1")
			{
				decimal num = default(decimal);
				// A missing or non-numeric ordermoney stops here with a page reply, even for the
				// "syn" caller.
				if (!decimal.TryParse(text3, out num))
				{
					dictionary.Add("pay", "off");
					dictionary.Add("msg", "金额不正确");
					dictionary.Add("orderid", "");
					CallBackHelp.ShowResults(context.Response, dictionary);
					return;
				}
				Log.Info("zf18:zf18支付成功");
				string text7 = "";
				OrderManage orderManage = new OrderManage();
				if (text2.StartsWith("SON"))
				{
					// The "SON" prefix is stripped before the lookup, so "SON123" loads station
					// order "123".
					xy_stationOrder xy_stationOrder = orderManage.Get_S_Order(text2.Substring(3));
					// Rejects only when the stored amount exceeds the reported one: stored 100
					// with reported 99.5 fails, while a reported 100 or more passes.
					if (xy_stationOrder.PayMoney > num)
					{
						dictionary.Add("pay", "off");
						dictionary.Add("msg", "金额不正确");
						dictionary.Add("orderid", "");
						CallBackHelp.ShowResults(context.Response, dictionary);
						return;
					}
					text7 = new StationCurrency().PayStation(orderManage, xy_stationOrder, context.Request, context.Response);
					Log.Info("alipay:平台币充值到系统:" + text7);
				}
				else
				{
					xy_order order = orderManage.GetOrder(text2);
					if (order.PayMoney > num)
					{
						dictionary.Add("pay", "off");
						dictionary.Add("msg", "金额不正确");
						dictionary.Add("orderid", "");
						CallBackHelp.ShowResults(context.Response, dictionary);
						return;
					}
					text7 = new PayGame().GamePay(orderManage, order, context.Request, context.Response);
				}
				// Both pay paths signal success with the string "200". Anything else is passed
				// through in the plain-text reply.
				if (text7 == "200")
				{
					if (isSyn == "syn")
					{
						Log.Info("zf18:对游戏支付成功");
						context.Response.Write("OK");
					}
					else
					{
						dictionary.Add("pay", "on");
						dictionary.Add("msg", "充值成功");
						dictionary.Add("orderid", text2);
						CallBackHelp.ShowResults(context.Response, dictionary);
					}
				}
				else
				{
					if (isSyn == "syn")
					{
						Log.Info("zf18:对游戏支付失败:" + text7);
						context.Response.Write("充值失败:" + text7);
					}
					else
					{
						dictionary.Add("pay", "off");
						dictionary.Add("msg", "充值失败");
						dictionary.Add("orderid", "");
						CallBackHelp.ShowResults(context.Response, dictionary);
					}
				}
			}
			else
			{
				if (isSyn == "syn")
				{
					Log.Info("zf18:zf18支付失败,state:" + a);
					context.Response.Write("支付失败:" + a);
					return;
				}
				dictionary.Add("pay", "off");
				dictionary.Add("msg", "用户未付款");
				dictionary.Add("orderid", "");
				CallBackHelp.ShowResults(context.Response, dictionary);
			}
		}
	}
}
