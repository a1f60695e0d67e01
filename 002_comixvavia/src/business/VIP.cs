/*
 * Applies experience and score changes to a user and raises their level from configured
 * thresholds. _live_ maps each level to the minimum score for it: levels 1 to 9 come from the
 * mall_level_1 to mall_level_9 settings, and 10 to 20 hold uint.MaxValue. UserAddExp adds
 * experience and then calls LiveUp. LiveUp walks the level upward while the stored score meets the
 * next threshold, then saves. UpdateVip clears the cache and stores the form's "v" value in a
 * configuration row.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using com.ixvavia.database;
using com.ixvavia.model;

namespace com.ixvavia.business
{
    public class VIP
    {
        /// <summary>
        /// The thresholds are read when a VIP instance is created, so later changes to the settings
        /// apply only to new instances. Levels from 10 up require uint.MaxValue.
        /// </summary>
        Dictionary<int, uint> _live_ = new Dictionary<int, uint>() { { 0, 0 }, { 1, (uint)XY.ToInt(app.Setting("mall_level_1")) }, { 2, (uint)XY.ToInt(app.Setting("mall_level_2")) }, { 3, (uint)XY.ToInt(app.Setting("mall_level_3")) }, { 4, (uint)XY.ToInt(app.Setting("mall_level_4")) }, { 5, (uint)XY.ToInt(app.Setting("mall_level_5")) }, { 6, (uint)XY.ToInt(app.Setting("mall_level_6")) }, { 7, (uint)XY.ToInt(app.Setting("mall_level_7")) }, { 8, (uint)XY.ToInt(app.Setting("mall_level_8")) }, { 9, (uint)XY.ToInt(app.Setting("mall_level_9")) }, { 10, uint.MaxValue }, { 11, uint.MaxValue }, { 12, uint.MaxValue }, { 13, uint.MaxValue }, { 14, uint.MaxValue }, { 15, uint.MaxValue }, { 16, uint.MaxValue }, { 17, uint.MaxValue }, { 18, uint.MaxValue }, { 19, uint.MaxValue }, { 20, uint.MaxValue } };
        public void UserAddExp(int uid, decimal score_, int exp, string whr)
        {
            database.score exp_ = new database.score();
            // A zero experience change skips both AddExp and the level check. Negative values are
            // still applied. A score change alone never triggers LiveUp.
            if (Math.Abs(exp) > 0)
            {
                exp_.AddExp(uid, exp, whr);
                LiveUp(uid);
            }
            if (Math.Abs(score_) > 0)
            {
                exp_.AddScore(uid, score_, whr);
            }
        }

        public void LiveUp(int uid)
        {
            database.score exp_ = new database.score();
            xy_live live = exp_.GetUserLive(uid);
            while (true)
            {
                // Compares the xy_live Score against the threshold of the next level. With level 1
                // at 100, level 2 at 300 and a score of 350, level 0 climbs to 2 and stops when
                // level 3 needs more. Levels are never lowered.
                if (live.Score >= _live_[live.Live + 1])
                {
                    live.Live++;
                    continue;
                }
                else
                    break;
            }
            // The record is saved even when no level was gained.
            exp_.Update<xy_live>(live);
        }

        public xy_live GetUserLive(int uid)
        {
            database.score exp_ = new database.score();
            return exp_.GetUserLive(uid);
        }

        public string UpdateVip(NameValueCollection form)
        {
            // The cache is cleared before the update, so cached settings are read again
            // afterwards.
            XY.Cache.Clear();
            long affectrowsLine = 0;
            xy_configuration result = new database.score().GetDatas();
            result.Value = form["v"];
            affectrowsLine = new database.score().Update<xy_configuration>(result);
            // Any affected row counts as success; zero rows return the MSG-0085 text.
            if (affectrowsLine > 0)
            {
                return "设置成功！";
            }
            return Lng.Lang("MSG-0085");
        }
    }
}
