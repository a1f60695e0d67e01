/*
 * Handles withdrawal requests from promotion accounts by wrapping the database-layer tg_Spread and
 * tg_SpreadUserDeil objects. Apply checks the posted amount against a balance from tg_Recharge and
 * stores a new request with IsSH 0. Pass and noPass load a request by the posted evid and set IsSH
 * to 1 or 2. Pass also adds the amount to the user's SQ_Cash_Money. The query methods turn empty
 * date strings into null before delegating.
 */
using System;
using System.Collections.Generic;

using System.Web;
using System.Data;
using com.ixvavia.database;
using System.Collections.Specialized;
using com.ixvavia.model;
namespace com.ixvavia.business.View.Sociaty
{
    public class tg_SpreadUserDeil
    {
        /// <summary>
        /// Created once per instance and used by every lookup and update below, including the
        /// updates of withdrawal records in Pass and noPass.
        /// </summary>
        private tg_Spread _spread = new tg_Spread();
        private com.ixvavia.database.tg_SpreadUserDeil _spreadUserDeil = new com.ixvavia.database.tg_SpreadUserDeil();

        /// <summary>
        /// 推广账户提现
        /// </summary>
        /// <param name="context"></param>
        public void Apply(HttpContext context)
        {
            NameValueCollection Form = sdk.Form(context.Request.Form);
            int Id = com.ixvavia.business.View.Account.Administrator.Admin.ID;
            tg_Recharge tgrecharge = new tg_Recharge();
            int pg = XY.ToInt(XY.Q("pg"));
            int count;
            // The balance is element [1] of the string array from GetSeachTC, called with the
            // admin ID, page size 15 and the "pg" query value; count is not used afterwards.
            string Money = tgrecharge.GetSeachTC(com.ixvavia.business.View.Account.Administrator.Admin.ID.ToString(), context, 15, pg, out count)[1];
            tg_SpreadUser form = GetSpreadUserID(Id);
            // Example: with a balance of 100, a request of 30 passes (100 - 30 = 70 >= 0 and 30 >
            // 0), while 120 or 0 gets the same rejection message; a non-numeric amount makes
            // Convert.ToDecimal throw.
            if (Convert.ToDecimal(Money) - Convert.ToDecimal(Form["txtApplyMoney"]) >= 0 && Convert.ToDecimal(Form["txtApplyMoney"]) > 0)
            {
                // Bank, account and holder name are copied from the user's promotion record found
                // by Id, while Account comes from the logged-in user and IsSH starts at 0.
                com.ixvavia.model.tg_SpreadUserDeil spreadUserDeil = new com.ixvavia.model.tg_SpreadUserDeil() { UserID = Id, Account = com.ixvavia.business.View.Account.Account.LoginUser.Account, ApplyMoney = Convert.ToDecimal(Form["txtApplyMoney"]), D_Bank = form.D_Bank, D_Account = form.D_Account, D_UserName = form.D_UserName, IsSH = Int32.Parse("0") };
                long i = _spreadUserDeil.Add<com.ixvavia.model.tg_SpreadUserDeil>(spreadUserDeil);
                // When Add returns 0 or less, nothing is written to the response.
                if (i > 0)
                {
                    context.Response.Write("账户提现成功！");
                }

            }
            else
            {
                context.Response.Write("提现金额不能大于剩余金额，请重新提现！");
            }
        }
        /// <summary>
        /// 取得推广用户信息
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public tg_SpreadUser GetSpreadUser(int Id)
        {
            return _spread.GetSpreadUser(Id);
        }
        /// <summary>
        /// 根据用户ID取得推广用户会员信息
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public tg_SpreadUser GetSpreadUserID(int Id)
        {
            return _spread.GetSpreadUserID(Id);
        }

        public com.ixvavia.model.tg_SpreadUserDeil GetSpreadUserDeil(int Id)
        {
            return _spreadUserDeil.GetSpreadUserDeil(Id);
        }


        public IList<com.ixvavia.model.tg_SpreadUserDeil> GetSpreadUserDeil_Apply(int pageSize, int pageIndex, out int count)
        {
            return _spreadUserDeil.GetSpreadUserDeil_Apply(pageSize, pageIndex, out count);
        }

        public DataSet GetSpreadUserDeil_Apply(int id,  string addtime_start, string addtime_end,  string sta_qian,string end_qian, string acc, int shu, int ye, out int count,string zhuangtai)
        {
            string Account = acc;
            DateTime? Reg_Time_s = null;
            // Only an exact empty string leaves the bound null; any other value, null included,
            // goes through XY.ToDateTime.
            if (addtime_start != "")
            {
                Reg_Time_s = XY.ToDateTime(addtime_start);
            }
            DateTime? Reg_Time_e = null;
            if (addtime_end != "")
            {
                Reg_Time_e = XY.ToDateTime(addtime_end);
            }
            return _spreadUserDeil.GetSpreadUserDeil_Apply(id,Account, Reg_Time_s, Reg_Time_e, sta_qian, end_qian, shu, ye, out count, zhuangtai);
        }
        /// <summary>
        /// 推广统计
        /// </summary>
        /// <returns></returns>
        public string GetSpreadUser_zong(string addtime_start, string addtime_end, string acc,string type,out string wei,out string zuo)
        {
            string Account = acc;
            DateTime? Reg_Time_s = null;
            // Same conversion as in GetSpreadUserDeil_Apply: an empty start or end string means
            // that bound is passed as null.
            if (addtime_start != "")
            {
                Reg_Time_s = XY.ToDateTime(addtime_start);
            }
            DateTime? Reg_Time_e = null;
            if (addtime_end != "")
            {
                Reg_Time_e = XY.ToDateTime(addtime_end);
            }
            return _spreadUserDeil.GetSpreadUser_zong(Account, Reg_Time_s, Reg_Time_e, type,out wei,out zuo);
        }

        /// <summary>
        /// 账户提现信息审核中
        /// </summary>
        /// <param name="Account"></param>
        /// <returns></returns>
        public DataSet GetApplyMoneyIng(string Account)
        {
            return _spreadUserDeil.GetApplyMoneyIng(Account);
        }
        /// <summary>
        /// 已结佣金
        /// </summary>
        /// <param name="Account"></param>
        /// <returns></returns>
        public DataSet GetApplyMoney_YJ(string Account)
        {
            return _spreadUserDeil.GetApplyMoney_YJ(Account);
        }


        /// <summary>
        /// 通过申请
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Pass(NameValueCollection form)
        {
            int evid = XY.ToInt(form["evid"]);
            com.ixvavia.model.tg_SpreadUserDeil evSpreadUserDeil = GetSpreadUserDeil(evid);
            tg_SpreadUser tgmember = GetSpreadUserID(evSpreadUserDeil.UserID);
            // The new total is computed before the status checks but is only saved in the else
            // branch. For example, 50 already on the account plus a request of 20 gives 70.
            tgmember.SQ_Cash_Money = Convert.ToDecimal(tgmember.SQ_Cash_Money) + Convert.ToDecimal(evSpreadUserDeil.ApplyMoney);

            // Judging by the messages, IsSH 1 marks an approved request and 2 a voided one; only
            // other values reach the update.
            if (evSpreadUserDeil.IsSH == 1)
            {
                return "已审核申请不能重复操作。";
            }
            if (evSpreadUserDeil.IsSH ==2 )
            {
                return "已作废申请不能操作。";
            }
            else
            {
                evSpreadUserDeil.IsSH = 1;

                // The member total is saved before the request's status. "200" is returned only
                // when both updates return a positive count; otherwise the Lng.Lang message is
                // returned.
                long j = _spread.Update<tg_SpreadUser>(tgmember);

                long i = _spread.Update<com.ixvavia.model.tg_SpreadUserDeil>(evSpreadUserDeil);

                return (i > 0 && j > 0) ? "200" : Lng.Lang("MSG-0085");
            }
        }

        /// <summary>
        /// 拒绝通过
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string noPass(NameValueCollection form)
        {
            int evid = XY.ToInt(form["evid"]);
            com.ixvavia.model.tg_SpreadUserDeil evSpreadUserDeil = GetSpreadUserDeil(evid);

            // Only approved requests (IsSH 1) are blocked, so a request already at 2 is written
            // again with 2; the user's SQ_Cash_Money is not touched here.
            if (evSpreadUserDeil.IsSH == 1)
            {
                return Lng.Lang("MSG-0152");
            }
            else
            {
                evSpreadUserDeil.IsSH = 2;
                long i = _spread.Update<com.ixvavia.model.tg_SpreadUserDeil>(evSpreadUserDeil);
                return i > 0 ? "200" : Lng.Lang("MSG-0085");
            }
        }
    }
}
