/*
 * Wraps the database qdday store for daily sign-in records. Lookups by id, by date and user, by
 * score, and per-user lists pass straight through, while Append computes and stores a new day's
 * score.
 */
using System;
using com.ixvavia;
using com.ixvavia.model;
using com.ixvavia.database;
using System.Data;

namespace com.ixvavia.business.Control
{
    public class Qdday
    {
        qdday qdday = new com.ixvavia.database.qdday();
        public xy_qdday GetQdday(int id)
        {
            return qdday.GetQdday(id);
        }
        public xy_qdday GetQddayByDate(DateTime date, int userid)
        {
            return qdday.GetQddayByDate(date, userid);
        }
        public xy_qdday GetQddayByScore(int userid)
        {
            return qdday.GetQddayByScore(userid);
        }
        public DataSet GetQddays(int userid)
        {
            return qdday.GetQddays(userid.ToString());
        }
        //添加
        public string Append(int userid)
        {
            // The new score adds the mall_signin setting to yesterday's record, so scores build up
            // over consecutive days. For example, a setting of 5 and yesterday's score of 10 give
            // 15; with no record for yesterday the score is just 5.
            int qdjf = XY.ToInt(app.Setting("mall_signin"));
            xy_qdday xy_qd = GetQddayByDate(XY.NowTime.AddDays(-1), userid);
            if (xy_qd != null)
            {
                qdjf = xy_qd.score + qdjf;

            }

            xy_qdday qd = new xy_qdday()
            {
                userid = userid,
                score = qdjf,
                datetime = XY.NowTime
            };
            long rows = qdday.Add<xy_qdday>(qd);
            return Lng.Lang("MSG-0186");
        }
        

    }
}
