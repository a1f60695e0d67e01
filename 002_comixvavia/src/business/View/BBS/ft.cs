/*
 * Business layer for forum posts, built on the database ft class. It builds and saves posts from
 * posted forms and runs moderator actions that pin, unpin, recommend, un-recommend and delete
 * posts. Every moderator action first calls Ch_QuanXian and hands back its message unchanged
 * unless it is "200". Batch actions read comma-separated ids from the pid field, skip empty
 * pieces, and report "200" or the MSG-0085 text based on the last id written. Read methods mostly
 * forward straight to the database class.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using com.ixvavia.database;
using com.ixvavia.database.bbs;
using com.ixvavia.model;

namespace com.ixvavia.business.View.BBS
{
    public class ft
    {
        private com.ixvavia.database.bbs.ft _ft = new com.ixvavia.database.bbs.ft();

        public bbs_ft GetBBS_FT(int Id)
        {
            return _ft.GetBBS_FT_model(Id);
        }

        /// <summary>
        /// Needs a logged-in user, because the author id is read from LoginUser without a check.
        /// Title and content go through sdk.UnBBS, and leading commas are trimmed from the content.
        /// A missing or non-numeric bk makes int.Parse throw before anything is saved. New posts
        /// start neither recommended nor pinned.
        /// </summary>
        public string Add(System.Collections.Specialized.NameValueCollection form)
        {
            bbs_ft entity = new bbs_ft()
            {
                Title = sdk.UnBBS(form["newstitle"]),
                Userid = com.ixvavia.business.View.Account.Account.LoginUser.ID,
                Content = sdk.UnBBS(form["news_htmls"]).TrimStart(','),
                IsTJ = 0,
                IsZD = 0,
                bk = int.Parse(form["bk"]),
                datetime = XY.NowTime,
            };
            long result = _ft.Add<bbs_ft>(entity);
            // After a successful insert, the author's count from GetBBS_Ren_FTCount is compared
            // with two configured maxima. A reward setting that fails to parse is ignored and
            // stays 0. The returned code depends only on the insert.
            if (result > 0)
            {
               DataSet ds=  _ft.GetBBS_Ren_FTCount(com.ixvavia.business.View.Account.Account.LoginUser.ID);
               string FtCounr = ds.Tables[0].Rows[0][0].ToString();
               decimal postmoney = 0;
               decimal postexp = 0;
               int postsMoneyMaxNum = int.Parse(app.Setting("mall_ticp_max"));
               int postsExpMaxNum = int.Parse(app.Setting("sysexp_ticp_max"));

               if (Convert.ToInt32(FtCounr) <= postsMoneyMaxNum)
                {
                    try { postexp = decimal.Parse(app.Setting("mall_ticp")); }
                    catch { }
                }

                if (Convert.ToInt32(FtCounr) <= postsExpMaxNum)
                {
                    try { postmoney = decimal.Parse(app.Setting("sysexp_ticp")); }
                    catch { }
                }
            }
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }



        /// <summary>
        /// No permission check runs here. The post is loaded by evid, and its content comes from
        /// html_html, a different field from the news_htmls that Add reads.
        /// </summary>
        public string update(System.Collections.Specialized.NameValueCollection form)
        {
            int id = XY.ToInt(form["evid"]);
            bbs_ft entity = _ft.GetBBS_FT_model(id);
            entity.Content = sdk.UnBBS(form["html_html"]);
            entity.Title = sdk.UnBBS(form["newstitle"]);
            long result = _ft.Update<bbs_ft>(entity);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// Returns "200" when the caller may moderate and a display message otherwise. Group names
        /// match case-insensitively, so Administrator or BBSAdmin also pass.
        /// </summary>
        private string Ch_QuanXian()
        {
            if (Account.Account.LoginUser == null)
            {
                return "请先登录！";
            }
            com.ixvavia.model.xy_group hygroup = new Account.GroupManage().GetGroupById(com.ixvavia.business.View.Account.Account.LoginUser.Group);
            if (!string.Equals("administrator", hygroup.Name, StringComparison.OrdinalIgnoreCase) && !string.Equals("bbsadmin", hygroup.Name, StringComparison.OrdinalIgnoreCase))
            {
                return "您不具有论坛管理权限！";
            }
            return "200";
        }
        /// <summary>
        /// Sets IsZD to 1 on the single post named by evid; qxzd below does the same with 0.
        /// </summary>
        public string zd(System.Collections.Specialized.NameValueCollection form)
        {
            string flag = Ch_QuanXian();
            if (flag != "200") return flag;

            int id = XY.ToInt(form["evid"]);
            bbs_ft entity = _ft.GetBBS_FT_model(id);
            entity.IsZD = 1;
            long result = _ft.Update<bbs_ft>(entity);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        public string qxzd(System.Collections.Specialized.NameValueCollection form)
        {
            string flag = Ch_QuanXian();
            if (flag != "200") return flag;

            int id = XY.ToInt(form["evid"]);
            bbs_ft entity = _ft.GetBBS_FT_model(id);
            entity.IsZD = 0;
            long result = _ft.Update<bbs_ft>(entity);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        public string zdAll(System.Collections.Specialized.NameValueCollection form)
        {

            string flag = Ch_QuanXian();
            if (flag != "200") return flag;

            long result = 0;
            string pid = form["pid"];
            // An empty pid returns "-1" here, unlike the other batch methods. A null pid passes
            // this test, skips the loop, and ends with the MSG-0085 text.
            if (pid != "")
            {
                if (!string.IsNullOrEmpty(pid))
                {
                    string[] parray = pid.Split(',');
                    // Only the last update's result is kept, so pid "4,,7" skips the empty piece
                    // and reports on post 7 alone.
                    for (int i = 0; i < parray.Count(); i++)
                    {
                        if (parray[i].ToString() != "")
                        {
                            bbs_ft entity = _ft.GetBBS_FT_model(int.Parse(parray[i].ToString()));
                            entity.IsZD = 1;//置顶
                            result = _ft.Update<bbs_ft>(entity);
                        }
                    }

                }
                return result > 0 ? "200" : Lng.Lang("MSG-0085");
            }
            else { return "-1"; };
        }

        /// <summary>
        /// Clears IsZD on each listed post; an empty or missing pid returns the MSG-0085 text.
        /// </summary>
        public string jczdAll(System.Collections.Specialized.NameValueCollection form)
        {
            string flag = Ch_QuanXian();
            if (flag != "200") return flag;

            long result = 0;
            string pid = form["pid"];
            if (!string.IsNullOrEmpty(pid))
            {
                string[] parray = pid.Split(',');
                for (int i = 0; i < parray.Count(); i++)
                {
                    if (parray[i].ToString() != "")
                    {
                        bbs_ft entity = _ft.GetBBS_FT_model(int.Parse(parray[i].ToString()));
                        entity.IsZD = 0;//不置顶
                        result = _ft.Update<bbs_ft>(entity);
                    }
                }

            }

            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// Marks each listed post as recommended. For every successful update it credits the post's
        /// author with the configured money and experience, then clears the whole XY cache.
        /// </summary>
        public string TJAll(System.Collections.Specialized.NameValueCollection form)
        {
            string flag = Ch_QuanXian();
            if (flag != "200") return flag;

            long result = 0;
            string pid = form["pid"];
            int uid = 0;
            if (!string.IsNullOrEmpty(pid))
            {
                string[] parray = pid.Split(',');
                for (int i = 0; i < parray.Count(); i++)
                {
                    if (parray[i].ToString() != "")
                    {
                        bbs_ft entity = _ft.GetBBS_FT_model(int.Parse(parray[i].ToString()));
                        entity.IsTJ = 1;//推荐
                        result = _ft.Update<bbs_ft>(entity);
                        uid = entity.Userid;
                    }
                    // The inner empty check stops an earlier success from paying out again for an
                    // empty piece.
                    if (result > 0)
                    {
                        if (parray[i].ToString() != "")
                        {
                            DataSet ds = _ft.GetBBS_FTCount();
                            decimal PostExp = 0;
                            decimal PostMoney = 0;
                            // Reward settings are read again for every post; a value that fails to
                            // parse leaves 0.
                            try { PostExp = decimal.Parse(app.Setting("sysexp_ticp_top")); }
                            catch { }
                            try { PostMoney = decimal.Parse(app.Setting("mall_ticp_top")); }
                            catch { }

                            score newscore = new score();
                            // The experience is cast to int, which drops any fraction, so a
                            // setting of 2.9 credits 2.
                            new VIP().UserAddExp(uid, PostMoney, (int)PostExp, "发帖设为推荐增加");
                            XY.Cache.Clear();
                        }

                    }
                }
            }
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// Clears IsTJ on each listed post without taking back any reward given by TJAll.
        /// </summary>
        public string JCTJAll(System.Collections.Specialized.NameValueCollection form)
        {
            string flag = Ch_QuanXian();
            if (flag != "200") return flag;

            long result = 0;
            string pid = form["pid"];
            if (!string.IsNullOrEmpty(pid))
            {
                string[] parray = pid.Split(',');
                for (int i = 0; i < parray.Count(); i++)
                {
                    if (parray[i].ToString() != "")
                    {
                        bbs_ft entity = _ft.GetBBS_FT_model(int.Parse(parray[i].ToString()));
                        entity.IsTJ = 0; //撤销
                        result = _ft.Update<bbs_ft>(entity);
                    }
                }

            }
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// Deletes the listed posts in order. A non-numeric piece makes int.Parse throw partway,
        /// after the earlier ids are already deleted.
        /// </summary>
        public string deleteAll(System.Collections.Specialized.NameValueCollection form)
        {
            string flag = Ch_QuanXian();
            if (flag != "200") return flag;

            long result = 0;
            string pid = form["pid"];
            if (!string.IsNullOrEmpty(pid))
            {
                string[] parray = pid.Split(',');
                for (int i = 0; i < parray.Count(); i++)
                {
                    if (parray[i].ToString() != "")
                    {
                        bbs_ft entity = _ft.GetBBS_FT_model(int.Parse(parray[i].ToString()));
                        result = _ft.Delete<bbs_ft>(entity);
                    }
                }

            }
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// Deletes the single post named by evid, behind the same permission check.
        /// </summary>
        public string delete(System.Collections.Specialized.NameValueCollection form)
        {
            string flag = Ch_QuanXian();
            if (flag != "200") return flag;

            int id = XY.ToInt(form["evid"]);
            bbs_ft entity = _ft.GetBBS_FT_model(id);
            long result = _ft.Delete<bbs_ft>(entity);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }


        public DataSet GetBBS_FT(string id)
        {
            return _ft.GetBBS_FT(id);
        }
        public DataSet GetBBS_FTList(string uid, string bkid, int ye, out int fenye)
        {
            // Page numbers below 1 are raised to 1, so ye 0 or -3 both request page 1; fenye comes
            // straight back from the database call.
            if (ye <= 0)
            {
                ye = 1;
            }
            DataSet ds = _ft.GetBBS_FTList(uid, bkid, ye, out fenye);
            return ds;
        }
        public DataSet GetBBS_TJFT()
        {
            return _ft.GetBBS_TJFT();
        }

        public DataSet GetIsAdmin(string username)
        {
            return _ft.GetIsAdmin(username);
        }
        public string Getjinyan(string username)
        {
            return _ft.Getjinyan(username);
        }

        public DataSet GetQuan(string name, string id)
        {
            return _ft.GetQuan(name, id);
        }


    }
}
