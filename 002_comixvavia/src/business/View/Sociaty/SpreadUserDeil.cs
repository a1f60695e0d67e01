/*
 * Handles commission withdrawal requests. A user submits an amount that is checked against an
 * available figure and saved with their bank details, and an administrator later approves or voids
 * it. Apply compares the form amount with the second value returned by Recharge.GetSeachTC and
 * redirects to a message page. Pass and noPass load the request named by the form's "evid" field
 * and refuse it if its IsSH state is already 1 or 2. Otherwise they set the state to 1, also
 * adding the amount to the user's SQ_Cash_Money, or to 2. The listing and total queries turn empty
 * date strings into null bounds before calling the database layer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Sql;
using System.Web;
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections.Specialized;
namespace com.ixvavia.business.View.Sociaty
{
    public class SpreadUserDeil
    {
        /// <summary>
        /// Data-access objects shared by every method here; Pass and noPass save both entity types
        /// through _spread.
        /// </summary>
        private com.ixvavia.database.Spread _spread = new com.ixvavia.database.Spread();
        private com.ixvavia.database.SpreadUserDeil _spreadUserDeil = new com.ixvavia.database.SpreadUserDeil();

        public void Apply(HttpContext context)
        {
            NameValueCollection form = sdk.Form(context.Request.Form);
            int userId = business.View.Account.Administrator.Admin.ID;

            Recharge recharge = new Recharge();
            int pg = XY.ToInt(XY.Q("pg"));
            int c = 0;
            // str[1] is the figure the request is checked against, and c receives a count that is
            // not used further.
            string[] str = recharge.GetSeachTC(business.View.Account.Administrator.Admin.ID.ToString(), context, 15, pg, out c);
            xy_SpreadUser DetailSpreadUser = GetSpreadUserID(userId);

            // Both conditions must hold. With str[1] = 100, a request of 30 leaves 70 and is
            // saved, while a request of 120, 0 or a negative amount goes to message-13. A
            // non-numeric value makes Convert.ToDecimal throw.
            if (Convert.ToDecimal(str[1]) - Convert.ToDecimal(form["txtApplyMoney"]) >= 0 && Convert.ToDecimal(form["txtApplyMoney"]) > 0)
            {
                // A new request starts in state 0, and the user's bank details at this moment are
                // stored on the request row.
                xy_SpreadUserDeil spreadUserDeil = new xy_SpreadUserDeil()
                {
                     UserID = userId
                    ,Account = business.View.Account.Account.LoginUser.Account
                    ,ApplyMoney = Convert.ToDecimal(form["txtApplyMoney"])
                    ,D_Bank = DetailSpreadUser.D_Bank
                    ,D_Account = DetailSpreadUser.D_Account
                    ,D_UserName = DetailSpreadUser.D_UserName
                    ,IsSH = int.Parse("0")
                };
                long addResult = _spreadUserDeil.Add<xy_SpreadUserDeil>(spreadUserDeil);
                // If the insert reports no rows, the method returns without redirecting.
                if (addResult > 0)
                {
                    context.Response.Redirect("/message-11.html");
                }
            }
            else
            {
                context.Response.Redirect("/message-13.html");
            }
        }

        public xy_SpreadUser GetSpreadUser(int Id)
        {
            return _spread.GetSpreadUser(Id);
        }

        public xy_SpreadUser GetSpreadUserID(int Id)
        {
            return _spread.GetSpreadUserID(Id);
        }

        public xy_SpreadUserDeil GetSpreadUserDeil(int Id)
        {
            return _spreadUserDeil.GetSpreadUserDeil(Id);
        }

        public IList<xy_SpreadUserDeil> GetSpreadUserDeil_Apply(int pageSize, int pageIndex, out int count)
        {
            return _spreadUserDeil.GetSpreadUserDeil_Apply(pageSize, pageIndex, out count);
        }

        public DataSet GetSpreadUserDeil_Apply(string addtime_start, string addtime_end, string acc, int shu, int ye, out int count, string zhuangtai)
        {
            // acc is passed through unchanged. An empty start or end string becomes null, so that
            // bound is left open.
            string sql1 = acc;
            DateTime? addtime_start_ = null;
            if (addtime_start != "")
            {
                addtime_start_ = XY.ToDateTime(addtime_start);
            }
            DateTime? addtime_end_ = null;
            if (addtime_end != "")
            {
                addtime_end_ = XY.ToDateTime(addtime_end);
            }

            return _spreadUserDeil.GetSpreadUserDeil_Apply(sql1, addtime_start_, addtime_end_, shu, ye, out count, zhuangtai);
        }

        /// <summary>
        /// Uses the same date handling as the listing above; wei, zuo and the returned string all
        /// come from the database layer.
        /// </summary>
        public string GetSpreadUser_zong(string addtime_start, string addtime_end, string acc,out string wei,out string zuo)
        {
            string sql1 = acc;
            DateTime? addtime_start_ = null;
            if (addtime_start != "")
            {
                addtime_start_ = XY.ToDateTime(addtime_start);
            }
            DateTime? addtime_end_ = null;
            if (addtime_end != "")
            {
                addtime_end_ = XY.ToDateTime(addtime_end);
            }

            return _spreadUserDeil.GetSpreadUser_zong(sql1, addtime_start_, addtime_end_,out wei,out zuo);
        }

        #region 前台申请提成
        public DataSet GetApplyMoneyIng(string Account)
        {
            return _spreadUserDeil.GetApplyMoneyIng(Account);
        }

        public DataSet GetApplyMoney_YJ(string Account)
        {
            return _spreadUserDeil.GetApplyMoney_YJ(Account);
        }
        #endregion

        /// <summary>
        /// Returns "200" only when both updates report success; any other return value is a message
        /// for the caller to show.
        /// </summary>
        public string Pass(NameValueCollection form)
        {
            int evId = XY.ToInt(form["evid"]);
            xy_SpreadUserDeil DetailSpreadUserDeil = GetSpreadUserDeil(evId);
            xy_SpreadUser spreadUserDeil = GetSpreadUserID(DetailSpreadUserDeil.UserID);

            // The state checks come before any change, so approving twice cannot add the amount to
            // the user's total again.
            if (DetailSpreadUserDeil.IsSH == 2)
            {
                return "当前申请已作废";
            }
            else if (DetailSpreadUserDeil.IsSH == 1)
            {
                return Lng.Lang("当前申请已审核通过。");
            }
            // Adds the requested amount to the user's total, for example 50 + 30 = 80.
            // Convert.ToDecimal turns a null total into 0.
            spreadUserDeil.SQ_Cash_Money = Convert.ToDecimal(spreadUserDeil.SQ_Cash_Money) + Convert.ToDecimal(DetailSpreadUserDeil.ApplyMoney);
            DetailSpreadUserDeil.IsSH = 1;
            // The user and the request are saved separately. If only one update succeeds, the
            // method still returns the failure message.
            long updateResult = _spread.Update<xy_SpreadUser>(spreadUserDeil);
            long updateResult2 = _spread.Update<xy_SpreadUserDeil>(DetailSpreadUserDeil);

            if (updateResult2 > 0 && updateResult > 0)
            {
                return "200";
            }
            else
            {
                return Lng.Lang("MSG-0085");
            }
        }

        /// <summary>
        /// Voids a request that is still in state 0. The user's SQ_Cash_Money is not touched.
        /// </summary>
        public string noPass(NameValueCollection form)
        {
            int evId = XY.ToInt(form["evid"]);
            xy_SpreadUserDeil DetailSpreadUserDeil = GetSpreadUserDeil(evId);
            if (DetailSpreadUserDeil.IsSH == 1)
            {
                return Lng.Lang("当前申请已审核通过。");
            }
            else if (DetailSpreadUserDeil.IsSH == 2)
            {
                return Lng.Lang("当前申请已作废。");
            }
            DetailSpreadUserDeil.IsSH = 2;
            long updateResult = _spread.Update<xy_SpreadUserDeil>(DetailSpreadUserDeil);


            if (updateResult > 0)
            {
                return "200";
            }
            else
            {
                return Lng.Lang("MSG-0085");
            }
        }
    }
}
