/*
 * Backs admin actions on order records and on tg_neichong settings, mostly by building SQL strings
 * run through a fresh IDataBase from EngineFactory for each call. Voiding and rejecting change the
 * Staus column of xy_order directly, while Pass loads the order and its game, server, port and
 * user, calls PayEngine and writes the outcome back through OrderServer. The batch methods
 * QuanPass and QuannoPass split a comma list and repeat the single-order logic per id. Get_neicha
 * and gaixian read and write the tg_neichong rows, and the read also returns today's counts from
 * the spread tables.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.games;
using com.ixvavia.model;
namespace com.ixvavia.business.View.Sociaty
{
	public class tg_neichong
	{
		/// <summary>
		/// Data accessor for tg_neichong rows and the order list; it is shared by neichongxiang,
		/// dingdan and gaixian.
		/// </summary>
		private com.ixvavia.database.tg_neichong _neichong = new com.ixvavia.database.tg_neichong();
		/// <summary>
		/// Loads orders for Pass and saves them back through Update.
		/// </summary>
		private OrderServer os = new OrderServer();
		public string getzip(NameValueCollection form)
		{
			string text = form["ids"];
			string text2 = form["shanchu"];
			// An empty shanchu drops the last character of ids, which is taken to be a trailing
			// separator. A missing (null) shanchu takes the else branch and passes ids unchanged.
			if (text2 == "")
			{
				text = text.Substring(0, text.Length - 1);
				IDataBase dataBase = EngineFactory.CreateEngine();
				string sql = "update xy_order set Staus='已作废' where PayOrderId in (" + this.QuoteIdList(text) + ")";
				return dataBase.Update(sql) + "";
			}
			else
			{
				IDataBase dataBase2 = EngineFactory.CreateEngine();
				string sql = "update xy_order set Staus='已作废' where PayOrderId in (" + this.QuoteIdList(text) + ")";
				return dataBase2.Update(sql) + "";
			}
		}
		/// <summary>
		/// Turns a comma list into quoted SQL literals. Each part is trimmed, and one pair of
		/// surrounding quotes is removed. Empty parts are skipped, and any inner quote is doubled.
		/// Example: "'a', o'k,," becomes 'a','o''k'.
		/// </summary>
		private string QuoteIdList(string ids)
		{
			List<string> list = new List<string>();
			foreach (string part in (ids ?? "").Split(new char[] { ',' }))
			{
				string item = part.Trim();
				if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'"))
				{
					item = item.Substring(1, item.Length - 2);
				}
				if (item == "")
				{
					continue;
				}
				list.Add("'" + item.Replace("'", "''") + "'");
			}
			return string.Join(",", list.ToArray());
		}
		public string[] Get_neicha(int userid)
		{
			// Slots 0 to 4 and 7 come from the settings joined to tg_xinzi for this user, and
			// slots 5 and 6 come from today's figures. Every slot is filled, using "0" or "" when
			// no row is found.
			string[] array = new string[8];
			string sql = " select * from tg_xinzi left join tg_neichong on tg_xinzi.neichongid=tg_neichong.id where userid=" + userid;
			IDataBase dataBase = EngineFactory.CreateEngine();
			DataTable dataTable = dataBase.Query(sql);
			if (dataTable.Rows.Count > 0)
			{
				array[0] = this.huan(dataTable.Rows[0]["dixin"].ToString());
				array[1] = this.huan(dataTable.Rows[0]["zhuce"].ToString());
				array[2] = this.huan(dataTable.Rows[0]["chongzhi"].ToString());
				array[3] = this.huan(dataTable.Rows[0]["zhucek"].ToString());
				array[4] = this.huan(dataTable.Rows[0]["chongzhik"].ToString());
				array[7] = this.huan(dataTable.Rows[0]["moshi"].ToString());
			}
			else
			{
				array[0] = "0";
				array[1] = "0";
				array[2] = "0";
				array[3] = "0";
				array[4] = "0";
				array[7] = "";
			}
			// Slot 5 counts tg_Spread_Admin rows registered today for the user or for spread users
			// whose yiji_id is the user. Slot 6 sums today's xy_order.PayMoney over the same
			// spread ids. Only the highest-id tg_Recharge row for each dingdan is used.
			string sql2 = string.Concat(new object[]
			{
				"select (select count(*) from tg_Spread_Admin where  SpreadID in(select Spread_ID from tg_SpreadUser where yiji_id='",
				userid,
				"' union select SpreadID='",
				userid,
				"') and datediff(day,Date_ZC,GETDATE())=0 ) renshu,(select CONVERT(decimal(12,2),sum( aa.PayMoney)) as chongzhishu from ( select tg_Recharge.dingdan,tg_Recharge.DateTime,tg_Recharge.R_Account,tg_Recharge.GameName,tg_Recharge.ServerName, CONVERT(decimal(12,2),xy_order.PayMoney) as PayMoney,tg_Recharge.SPro,tg_Recharge.SProEr,( CONVERT(decimal(12,2), xy_order.PayMoney*tg_Recharge.SPro/100)) as D_Money,tg_Recharge.D_MoneyEr ,tg_Recharge.Spread_ID ,tg_Recharge.ID,tg_Recharge.Userid,tg_Recharge.GameID,tg_Recharge.ServerID from (select * from tg_Recharge t1 where id=(select max(id) from tg_Recharge t2 where t2.dingdan=t1.dingdan)) tg_Recharge left join xy_order on tg_Recharge.dingdan=xy_order.OrderId  )aa where 1=1  and Spread_ID in (select Spread_ID from tg_SpreadUser where yiji_id='",
				userid,
				"'  union select '",
				userid,
				"') and datediff(day,DateTime,GETDATE())=0) chongzhishu"
			});
			DataTable dataTable2 = dataBase.Query(sql2);
			if (dataTable2.Rows.Count > 0)
			{
				array[5] = this.huan(dataTable2.Rows[0]["renshu"].ToString());
				// SUM yields NULL when there are no rows. DBNull.ToString() returns "", so huan
				// turns it into "0".
				array[6] = this.huan(dataTable2.Rows[0]["chongzhishu"].ToString());
			}
			else
			{
				array[5] = "0";
				array[6] = "0";
			}
			return array;
		}
		/// <summary>
		/// Maps null or "" to "0" and returns any other text unchanged.
		/// </summary>
		public string huan(string value)
		{
			if (value == null || value == "")
			{
				value = "0";
			}
			return value;
		}
		public IList<com.ixvavia.model.tg_neichong> neichongxiang(HttpContext content)
		{
			// The query string wins, and the form is used only when the query string has no ids.
			string text = content.Request.QueryString["ids"];
			if (text == null)
			{
				text = content.Request.Form["ids"];
			}
			return this._neichong.GetChongxiang<com.ixvavia.model.tg_neichong>(text);
		}
		public string noPass(NameValueCollection form)
		{
			IDataBase dataBase = EngineFactory.CreateEngine();
			string text = form["evid"];
			string safeText = (text ?? "").Replace("'", "''");
			// The update runs only while the order is in the '发放中' state. Update then reports 1
			// affected row, and any other count gives the refusal message.
			string sql = string.Concat(new string[]
			{
				"if exists (select * from xy_order where OrderId ='",
				safeText,
				"' and Staus='发放中') update xy_order set Staus='未通过' where OrderId ='",
				safeText,
				"'"
			});
			int num = dataBase.Update(sql);
			if (num == 1)
			{
				return "已经审核作废。";
			}
			return "已经审核通过或作废的不能进行作废操作。";
		}
		public string QuannoPass(string aid)
		{
			IDataBase dataBase = EngineFactory.CreateEngine();
			string[] array = aid.Split(new char[]
			{
				','
			});
			string text = "";
			// The loop stops before the last element, so the list is expected to end with a comma.
			// Example: "a,b," processes a and b.
			for (int i = 0; i < array.Length - 1; i++)
			{
				string safeId = array[i].Replace("'", "''");
				string sql = string.Concat(new string[]
				{
					"if exists (select * from xy_order where OrderId ='",
					safeId,
					"' and Staus='发放中') update xy_order set Staus='未通过' where OrderId ='",
					safeId,
					"'"
				});
				int num = dataBase.Update(sql);
				// Only a negative result adds the id to the report. An order skipped because it
				// was not in '发放中' is not listed.
				if (num < 0)
				{
					text = text + array[i] + ",";
				}
			}
			if (text.Length > 0)
			{
				return "全部通过操作完成。 " + text + "已经审核操作通过或作废的不能进行通过操作。";
			}
			return "全部通过操作完成。 ";
		}
		public long Update(xy_order order)
		{
			return this.os.Update(order);
		}
		public string Pass(NameValueCollection form)
		{
			IDataBase dataBase = EngineFactory.CreateEngine();
			string text = form["evid"];
			// Refuses when a row for this OrderId exists in any state other than '发放中'.
			string sql = "select * from xy_order where OrderId ='" + (text ?? "").Replace("'", "''") + "' and Staus!='发放中'";
			int count = dataBase.QueryDataSet(sql).Tables[0].Rows.Count;
			if (count > 0)
			{
				return "已经审核操作通过或作废的不能进行通过操作。";
			}
			string result = "";
			xy_order xy_order = this.os.GetOrder(text);
			xy_games game = new Games.Game().GetGame(XY.ToInt(xy_order.gameid))[0];
			cynelios server = new Games.Server().GetServer(XY.ToInt(xy_order.serverid));
			xy_ports port = new Games.Port().GetPortByGameId(game.ID);
			xy_users user = new Account.Account().GetUserByAccount(xy_order.UserId);
			string gameResults = new PayEngine().PayGame(user, game, server, port, xy_order);
			// PayGame returning "200" is the only success case. Any other string is stored in
			// GameResults and marks the order as failed.
			if (gameResults == "200")
			{
				xy_order.GameResults = "前台内充申请";
				xy_order.PayTime = XY.NowTime;
				xy_order.PayIp = XY.ClientIp;
				xy_order.OnPay = true;
				xy_order.PayResults = "已发放";
				xy_order.Staus = "已发放";
				this.Update(xy_order);
				// QuanPass detects success by this exact message ending, so the two must stay in
				// step.
				result = result + "订单" + xy_order.OrderId + "发放成功。<br/>";
			}
			else
			{
				xy_order.GameResults = gameResults;
				xy_order.OnPay = false;
				xy_order.PayResults = "发放失败";
				xy_order.Staus = "发放失败";
				this.Update(xy_order);
				result = result + "订单" + xy_order.OrderId + "补单失败:" + gameResults + "<br/>";
			}
			return result;
		}
		public string QuanPass(string aid)
		{
			string[] array = aid.Split(new char[]
			{
				','
			});
			string text = "";
			// Uses the same trailing-comma convention as QuannoPass. Each id goes through the full
			// Pass flow, and every id whose message lacks the success ending is listed.
			for (int i = 0; i < array.Length - 1; i++)
			{
				string passed = this.Pass(new NameValueCollection { { "evid", array[i] } });
				if (!passed.EndsWith("发放成功。<br/>"))
				{
					text = text + array[i] + ",";
				}
			}
			if (text.Length > 0)
			{
				return "全部通过操作完成。 " + text + "未发放：已经审核操作通过或作废的不能进行通过操作，或游戏发放失败。";
			}
			return "全部通过操作完成。 ";
		}
		public IList<xy_order> dingdan(HttpContext content)
		{
			string text = content.Request.QueryString["name"];
			// Here the form value overrides the query string, which is the opposite order to
			// neichongxiang.
			if (content.Request.Form["name"] != null)
			{
				text = content.Request.Form["name"];
			}
			// XY.Cache is cleared before every order-list fetch.
			XY.Cache.Clear();
			return this._neichong.GetDingdan<xy_order>(text);
		}
		public string gaixian(HttpContext content)
		{
			// All numeric fields are converted before the action is chosen, so a delete also
			// passes through these conversions. Convert maps a null field to 0 but throws on "" or
			// on text that is not a number.
			com.ixvavia.model.tg_neichong tg_neichong = new com.ixvavia.model.tg_neichong();
			string s = content.Request.Form["txtchongren"];
			tg_neichong.Chongzhi = Convert.ToDecimal(s);
			string s2 = content.Request.Form["txtchongfa"];
			tg_neichong.Chongzhik = Convert.ToDecimal(s2);
			string s3 = content.Request.Form["txtzhuren"];
			tg_neichong.Zhuce = Convert.ToInt32(s3);
			string s4 = content.Request.Form["txtzhufa"];
			tg_neichong.Zhucek = Convert.ToDecimal(s4);
			string name = content.Request.Form["txtmoshi"];
			tg_neichong.Name = name;
			string s5 = content.Request.Form["txtdixin"];
			tg_neichong.Dixin = Convert.ToDecimal(s5);
			string moshi = content.Request.Form["lei"];
			tg_neichong.Moshi = moshi;
			string text = content.Request.Form["fangfa"];
			// fangfa picks the action: "gai" updates the row idhao, "tian" adds a row and "shan"
			// deletes idhao. Any other value returns the failure message. The counts returned by
			// the accessor are not checked.
			if (text == "gai")
			{
				string s6 = content.Request.Form["idhao"];
				int id = Convert.ToInt32(s6);
				tg_neichong.ID = id;
				long num = this._neichong.Update(tg_neichong);
				return "修改成功。";
			}
			if (text == "tian")
			{
				long num = this._neichong.Add(tg_neichong);
				return "添加成功。";
			}
			if (!(text == "shan"))
			{
				return "操作失败。";
			}
			string s7 = content.Request.Form["idhao"];
			int id2 = Convert.ToInt32(s7);
			tg_neichong.ID = id2;
			long num2 = this._neichong.Delete(tg_neichong);
			return "删除成功。";
		}
	}
}
