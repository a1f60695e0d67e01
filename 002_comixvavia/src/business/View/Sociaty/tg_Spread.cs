using System.Collections.Specialized;
using System.Web;
using com.ixvavia.DB.Interface;
using com.ixvavia.model;

namespace com.ixvavia.business.View.Sociaty
{
    /// <summary>推广员的提现账户 (tg_SpreadUser), as Spread does for agents.</summary>
    public class tg_Spread
    {
        private readonly com.ixvavia.database.tg_Spread _spread = new com.ixvavia.database.tg_Spread();

        public tg_SpreadUser GetSpreadUser(int Id) { return _spread.GetSpreadUser(Id); }

        public tg_SpreadUser GetSpreadUserID(int Id) { return _spread.GetSpreadUserID(Id); }

        public tg_SpreadUser GetSpreadUserID(string Id) { return _spread.GetSpreadUserID(Id); }

        public long Update<T>(T item) where T : IModelContext { return _spread.Update(item); }

        /// <summary>编辑提交绑定账户信息 (the same form and answers as Spread.Edits)</summary>
        public void Edits(HttpContext context)
        {
            XY.Cache.Clear();
            NameValueCollection form = sdk.Form(context.Request.Form);
            int Id = XY.ToInt(form["atid"]);
            if (Id == -1)
            {
                _spread.Add(new tg_SpreadUser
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
                    datetime = XY.NowTime,
                    yiji_id = "1"
                });
                context.Response.Redirect("/message-10.html");
            }
            tg_SpreadUser spread = GetSpreadUserID(Id);
            string D_UserName = (form["txtUserName"] ?? "").Trim();
            string D_Bank = (form["txtD_Bank"] ?? "").Trim();
            string D_Account = (form["txtD_Account"] ?? "").Trim();
            if (D_UserName == "") context.Response.Redirect("/message-84.html");
            if (D_Bank == "") context.Response.Redirect("/message-85.html");
            if (D_Account == "") context.Response.Redirect("/message-86.html");
            spread.D_UserName = D_UserName;
            spread.D_Bank = D_Bank;
            spread.D_Account = D_Account;
            if ((form["txt_idcard"] ?? "").Trim() != "") spread.U_Card = form["txt_idcard"].Trim();
            if ((form["txt_tel"] ?? "").Trim() != "") spread.Phone = form["txt_tel"].Trim();
            spread.QQ = (form["txt_qq"] ?? "").Trim();
            spread.Email = (form["txt_email"] ?? "").Trim();
            _spread.Update(spread);
            context.Response.Redirect("/message-10.html");
        }
    }
}
