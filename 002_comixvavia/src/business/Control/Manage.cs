using com.ixvavia.model;

namespace com.ixvavia.business.Control
{
    /// <summary>兑换管理 (QT hall exchanges)</summary>
    public class Manage
    {
        /// <summary>兑换记录: one xy_QT_MoneyLog row (platform currency and game gold moved).</summary>
        public void AddLog(int uid, string msg, decimal pingTaiBi, decimal youXiBi)
        {
            new com.ixvavia.database.General().Add(new xy_QT_MoneyLog
            {
                uid = uid,
                Msg = msg,
                PTMone = (int)pingTaiBi,
                GMoney = (int)youXiBi,
                date = XY.NowTime
            });
        }
    }
}
