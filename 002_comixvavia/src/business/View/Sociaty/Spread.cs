/*
 * Serves the spread-user screens. GetSpread picks one random picture folder under /zdy/ for a game
 * and server and returns its file URLs. Add builds a spread user from a positional string array.
 * Edits saves the logged-in user's bank details, using redirects both to report missing fields and
 * to finish. Apply sets a withdrawal amount against the balance returned by Recharge.GetSeachTC.
 * Every write goes through the shared database Spread instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using System.IO;

namespace com.ixvavia.business.View.Sociaty
{
    public class Spread
    {
        private com.ixvavia.database.Spread _spread = new com.ixvavia.database.Spread();

        /// <summary>
        /// 检索指定游戏、指定区活动图
        /// </summary>
        /// <param name="gameid"></param>
        /// <param name="serverid"></param>
        /// <returns></returns>
        public string[] GetSpread(int gameid, int serverid)
        {
            // An empty array is returned whenever the game folder, server folder or any subfolder
            // is missing.
            string[] pics = new string[0];
            // The expected layout is /zdy/{gameid}/{serverid}/{folder}/{files}. For gameid 3,
            // serverid 2, folder "a" and file "b.jpg", the result contains "/zdy/3/2/a/b.jpg".
            string dataroot = System.Web.HttpContext.Current.Server.MapPath("/zdy/");
            string gamedir = dataroot + gameid;
            if (Directory.Exists(gamedir))
            {
                gamedir = gamedir + "/" + serverid;
                if (Directory.Exists(gamedir))
                {
                    string[] zdydir = Directory.GetDirectories(gamedir);
                    if (zdydir.Length == 0) return pics;
                    System.Random x = new Random();
                    // The upper bound of Next is exclusive, so the index always falls within
                    // zdydir. A new Random is created on each call.
                    int number = x.Next(0, zdydir.Length);
                    gamedir = zdydir[number];
                    if (Directory.Exists(gamedir))
                    {
                        // Only files directly inside the chosen folder are listed; nested folders
                        // are not searched.
                        string[] dirs = Directory.GetFiles(gamedir);
                        pics = new string[dirs.Length];
                        int i = 0;
                        foreach (string str in dirs)
                        {
                            FileInfo fi = new FileInfo(str);
                            pics[i] = "/zdy/" + gameid + "/" + serverid + "/" + fi.Directory.Name + "/" + fi.Name;
                            i++;
                        }
                    }
                }
            }
            return pics;
        }

        /// <summary>
        /// 添加推广代理商
        /// </summary>
        /// <param name="values"></param>
        /// <returns></returns>
        public string Add(string[] values)
        {
            // values is read by fixed position from 0 to 12, so an array shorter than 13 throws
            // IndexOutOfRangeException. SQ_Cash_Money is not set here.
            xy_SpreadUser spread = new xy_SpreadUser()
            {
                Spread_ID = values[0],
                UserName = values[1],
                SPro = Convert.ToDecimal(values[2]),
                Sur_Money = Convert.ToDecimal(values[3]),
                Cash_Money = Convert.ToDecimal(values[4]),
                U_Card = values[5],
                Phone = values[6],
                Email = values[7],
                QQ = values[8],
                D_Bank = values[9],
                D_Account = values[10],
                D_UserName = values[11],
                datetime = Convert.ToDateTime(values[12])
            };
            long cout = _spread.Add(spread);
            if (cout > 0)
            {
                return "200";
            }
            else
            {
                return Lng.Lang("MSG-0085");
            }
        }
        /// <summary>
        /// 查询推广用户绑定的账户信息
        /// </summary>
        /// <param name="Id">推广用户ID</param>
        /// <returns></returns>
        public xy_SpreadUser GetSpreadUser(int Id)
        {
            return _spread.GetSpreadUser(Id);
        }

        public xy_SpreadUser GetSpreadUserID(int Id)
        {
            return _spread.GetSpreadUserID(Id);
        }

        public xy_SpreadUser GetSpreadUserID(string Id)
        {
            return _spread.GetSpreadUserID(Id);
        }

        /// <summary>
        /// 查看提现申请列表
        /// </summary>
        /// <returns></returns>
        public IList<xy_SpreadUser> GetSpread_Apply(int pageSize, int pageIndex, out int count)
        {
            return _spread.GetSpread_Apply(pageSize, pageIndex, out count);
        }

        /// <summary>
        /// 编辑提交绑定账户信息
        /// </summary>
        /// <param name="context"></param>
        public void Edits(HttpContext context)
        {

            XY.Cache.Clear();
            NameValueCollection form = sdk.Form(context.Request.Form);
            int Id = XY.ToInt(form["atid"]);
            // atid -1 means no record exists yet. A new one is created for the logged-in user, and
            // Response.Redirect then ends the request, so the update path below does not run.
            if (Id == -1)
            {
                //提交状态
                xy_SpreadUser Apply = new xy_SpreadUser()
                {
                    Spread_ID = Account.Account.LoginUser.ID.ToString(),
                    D_Account = form["txtD_Account"],
                    D_Bank = form["txtD_Bank"],
                    D_UserName = form["txtUserName"],
                    UserName = Account.Account.LoginUser.Name,
                    Email = "",
                    Cash_Money = 0,
                    Phone = "",
                    QQ = "",
                    SPro = 0,
                    SQ_Cash_Money = 0,
                    Sur_Money = 0,
                    U_Card = "",
                    datetime = XY.NowTime
                };
                long Count = _spread.Add(Apply);
                context.Response.Redirect("/message-10.html");
            }
            xy_SpreadUser Spreada = GetSpreadUserID(Id);
            string D_Bank = form["txtD_Bank"].Trim();
            string D_UserName = form["txtUserName"].Trim();
            string D_Account = form["txtD_Account"].Trim();
            string Email = form["txt_email"].Trim();
            string QQ = form["txt_qq"].Trim();
            int ok = 0;
            // Each empty required field redirects at once, and Redirect ends the request. The
            // first empty field, in the order name, bank, account, therefore picks the message
            // page.
            if (D_UserName != "")
            {
                Spreada.D_UserName = D_UserName;
                ok++;
            }
            else
            {
                context.Response.Redirect("/message-84.html");
            }
            if (D_Bank != "")
            {
                Spreada.D_Bank = D_Bank;
                ok++;
            }
            else
            {
                context.Response.Redirect("/message-85.html");
            }
            if (D_Account != "")
            {
                Spreada.D_Account = D_Account;
                ok++;
            }
            else
            {
                context.Response.Redirect("/message-86.html");
            }
            // ID card and phone are overwritten only when non-empty, while QQ and email below are
            // always overwritten, even with empty text.
            if (form["txt_idcard"].Trim() != "")
            {
                Spreada.U_Card = form["txt_idcard"].Trim();
            }
            if (form["txt_tel"].Trim() != "")
            {
                Spreada.Phone = form["txt_tel"].Trim();
            }
            Spreada.QQ = QQ;
            Spreada.Email = Email;
            // ok reaches 3 only when all three required fields were set, which is also the only
            // way execution gets here.
            if (ok == 3)
            {
                //更新用户绑定信息
                long Count = _spread.Update(Spreada);
                context.Response.Redirect("/message-10.html");
            }
        }


        /// <summary>
        /// 申请提现
        /// </summary>
        /// <param name="form">申请表单</param>
        /// <returns></returns>
        public string Apply(NameValueCollection form)
        {
            HttpContext context=null;
            int Id = XY.ToInt(form["atid"]);
            //查找用户记录
            xy_SpreadUser col = GetSpreadUser(Id);
            //剩余金额
            Recharge ret = new Recharge();
            int pages = XY.ToInt(XY.Q("pg"));
            int counts = 0;
            // The balance is taken as rat[1] of the result for the administrator's ID. The call
            // receives a null context, page size 15, and the page number from XY.Q("pg").
            string[] rat = ret.GetSeachTC(Account.Administrator.Admin.ID.ToString(),context, 15, pages, out counts);
            //如果申请金额小于余额
            if ((Convert.ToDecimal(rat[1]) - Convert.ToDecimal(form["txtApplyMoney"])) > 0)
            {
                col.Sur_Money = Convert.ToDecimal(rat[1]) - Convert.ToDecimal(form["txtApplyMoney"]);
                col.SQ_Cash_Money = Convert.ToDecimal(form["txtApplyMoney"]);
                long res = _spread.Update(col);
                return res > 0 ? "200" : Lng.Lang("MSG-0085");
            }
            else
            {
                // Redirect ends the request here, so the empty string is not normally returned to
                // the caller.
                HttpContext.Current.Response.Redirect("/message-13.html");
                return "";
            }
        }
    }
}
