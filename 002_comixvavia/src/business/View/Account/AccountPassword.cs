using System.Linq;
using com.ixvavia.model;

namespace com.ixvavia.business.View.Account
{
    /// <summary>帐号密保绑定 (xy_AccountPassword: one row per account and kind, e.g. "UMAC")</summary>
    public class AccountPassword
    {
        /// <summary>The account's row of that kind, or null.</summary>
        public xy_AccountPassword GetItem(string account, string signMessage)
        {
            string sql = "select * from xy_AccountPassword";
            XY.Cache.Delete(XY.MD5(sql));
            return new com.ixvavia.database.General().GetDatas<xy_AccountPassword>(sql)
                .FirstOrDefault(x => x.Account == account && x.SignMessage == signMessage);
        }
    }
}
