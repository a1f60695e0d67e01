/*
 * Maintains xy_Recharge_Bl records that hold a user's fcbl, together with the xy_SpreadUser row
 * keyed by the same user ID. Add looks up the account, refuses users already held in the
 * tg_Recharge_Bl table, and then either updates both records or creates both. zt and hf only
 * switch State between 1 and 0. delete sets State to 2, deletes the record, then clears four
 * related tables by UserID. Seachc fills in default date bounds before a paged query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using System.Collections.Specialized;
using com.ixvavia.engine;
using System.Data;

namespace com.ixvavia.business.View.Sociaty
{
    public class Recharge_Bl
    {
        /// <summary>
        /// Data-layer instance shared by every method here.
        /// </summary>
        private com.ixvavia.database.Recharge_Bl _recharge = new com.ixvavia.database.Recharge_Bl();
        /// <summary>
        /// 查询推广用户信息
        /// </summary>
        /// <param name="Id">用户ID</param>
        /// <returns></returns>
        public xy_Recharge_Bl GetRecharge(int Id)
        {
            return _recharge.GetRecharge(Id);
        }

        public xy_Recharge_Bl GetRechargeAccount(string  Account)
        {
            return _recharge.GetRechargeAccount(Account);
        }

        public xy_Recharge_Bl GetRechargeAccount(int spreadID)
        {
            return _recharge.GetRechargeAccount(spreadID);
        }

        /// <summary>
        /// 添加推广用户表单，返回结果
        /// </summary>
        /// <param name="form">表单值</param>
        /// <returns>返回添加推广用户信息的结果</returns>
        public string Add(NameValueCollection form)
        {
            // The account is looked up by the posted Username. An unknown user returns the
            // Lng.Lang("MSG-0148") text before anything is written.
            xy_users users = _recharge.GetAccount(form["Username"].ToString());
            if (users == null)
            {
                return Lng.Lang("MSG-0148");
            }
            com.ixvavia.database.tg_Recharge_Bl tg_recharge = new com.ixvavia.database.tg_Recharge_Bl();
            // A record for this account in tg_Recharge_Bl blocks the change entirely.
            com.ixvavia.model.tg_Recharge_Bl ghj = tg_recharge.GetRechargeAccount(users.Account);
            if (ghj != null)
            {
                return "新版cp系统已经存在推广关系，旧版系统不能增加推广关系。";
            }
            //是否存在
            xy_Recharge_Bl rb = _recharge.GetRechargeAccount(users.Account);
            if (rb != null)
            {
                xy_SpreadUser spreaduser = new Spread().GetSpreadUser(users.ID);
                if (spreaduser != null)
                {
                    // Convert.ToDecimal turns a missing fcbl into 0 and throws FormatException on
                    // text that is not a number.
                    spreaduser.SPro = Convert.ToDecimal(form["fcbl"]);
                    _recharge.Update(spreaduser);
                }
                else
                {
                    // A spread user created in this branch gets an empty UserName, whereas the
                    // new-record branch below copies the posted Username.
                    spreaduser = new xy_SpreadUser()
                      {
                          Phone = "",
                          Cash_Money = 0,
                          D_Account = "",
                          D_Bank = "",
                          D_UserName = "",
                          datetime = DateTime.Now,
                          Email = "",
                          QQ = "",
                          Spread_ID = "" + users.ID,
                          SPro = Convert.ToDecimal(form["fcbl"]),
                          SQ_Cash_Money = 0,
                          Sur_Money = 0,
                          U_Card = "",
                          UserName = ""
                      };
                    _recharge.Add(spreaduser);

                }
                rb.fcbl = Convert.ToDecimal(form["fcbl"]);
                // Only the result of this update decides the reply; the spread-user write above
                // does not affect it.
                long cas = _recharge.Update(rb);
                return cas > 0 ? "200" : Lng.Lang("MSG-0085");
            }
            else
            {
                xy_Recharge_Bl rechargebl = new xy_Recharge_Bl()
                {
                    username = form["Username"],
                    Account = users.Account,
                    UserID = users.ID,
                    fcbl = Convert.ToDecimal(form["fcbl"]),
                    datetime = DateTime.Now
                };
                // The spread user is added before the recharge record. Only the second Add decides
                // the reply, which is the Lng.Lang("MSG-0151") text on success rather than "200".
                xy_SpreadUser spreaduser = new xy_SpreadUser()
                {
                    Phone = "",
                    Cash_Money = 0,
                    D_Account = "",
                    D_Bank = "",
                    D_UserName = "",
                    datetime = DateTime.Now,
                    Email = "",
                    QQ = "",
                    Spread_ID = "" + users.ID,
                    SPro = Convert.ToDecimal(form["fcbl"]),
                    SQ_Cash_Money = 0,
                    Sur_Money = 0,
                    U_Card = "",
                    UserName = form["Username"]
                };
                _recharge.Add(spreaduser);
                long cast = _recharge.Add(rechargebl);
                return cast > 0 ? Lng.Lang("MSG-0151") : Lng.Lang("MSG-0085");
            }
        }

        /// <summary>
        /// 检索表单推广用户记录
        /// </summary>
        /// <param name="Request">表单</param>
        /// <returns></returns>
        public IList<xy_Recharge_Bl> Seach(System.Web.HttpRequest Request, int pagesize, int index, out int count)
        {
            // The username request parameter is passed to the search as the account filter.
            string Account = Request.Params["username"];
            return _recharge.Seach(Account, pagesize, index, out count);
        }

        /// <summary>
        /// 分页排序查询所有返点记录
        /// </summary>
        /// <param name="acc"></param>
        /// <param name="addtime_start"></param>
        /// <param name="addtime_end"></param>
        /// <param name="shu"></param>
        /// <param name="ye"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public DataSet Seachc(string acc, string addtime_start, string addtime_end, int shu, int ye, out int count)
        {
            string acc1 = acc;
            DateTime? time;
            time = null;
            // An empty start falls back to a fixed early start date, and an empty end falls back
            // to the current time.
            if (addtime_start != "")
            {
                time = XY.ToDateTime(addtime_start);
            }
            else
            {
                time = XY.ToDateTime("2010-1-1");
            }
            DateTime? times;
            times = null;
            if (addtime_end != "")
            {
                // The end time gets " 23:59:59" appended, so the whole end day is included. For
                // example, an end date D becomes D 23:59:59.
                times = XY.ToDateTime(addtime_end + " 23:59:59");
            }
            else
            {
                times = XY.ToDateTime(DateTime.Now);
            }
            return _recharge.Seach(acc1, time, times, shu, ye, out count);
        }
        /// <summary>
        /// 拉出黑名单
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string zt(NameValueCollection form)
        {
            int Id = XY.ToInt(form["evid"]);
            //查询原始资料
            xy_Recharge_Bl recharge = _recharge.GetRecharge(Id);
            // zt stores State 1 on the record found by evid; hf below stores State 0. Neither
            // touches any other field.
            recharge.State = 1;
            long cout = _recharge.Update(recharge);
            return cout > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 拉入黑名单
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string hf(NameValueCollection form)
        {
            int Id = XY.ToInt(form["evid"]);
            //查询原始资料
            xy_Recharge_Bl recharge = _recharge.GetRecharge(Id);
            recharge.State = 0;

            long cout = _recharge.Update(recharge);
            return cout > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 删除返点设置
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string delete(NameValueCollection form)
        {
            int Id = XY.ToInt(form["evid"]);
            //查询原始资料
            xy_Recharge_Bl recharge = _recharge.GetRecharge(Id);
            // State 2 is set on the loaded record before it is handed to Delete.
            recharge.State = 2;

            long cout = _recharge.Delete(recharge);
            IDataBase db = EngineFactory.CreateEngine();
            // These four deletes run whatever the record delete returned. Each matches its column
            // against recharge.UserID as text, and the reply still depends only on cout.
            db.Delete("delete from xy_Spread_Admin where SpreadID='" + recharge.UserID + "'");
            db.Delete("delete from xy_Recharge where Spread_ID='" + recharge.UserID + "'");
            db.Delete("delete from youxilian where name='" + recharge.UserID + "'");
            db.Delete("delete from xy_SpreadUser where Spread_ID='" + recharge.UserID + "'");
            return cout > 0 ? "200" : Lng.Lang("MSG-0085");
        }
    }
}
