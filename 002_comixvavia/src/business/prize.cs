using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using com.ixvavia.model;

namespace com.ixvavia.business
{
    /// <summary>积分抽奖: prizes (xy_prize) and the draw records (xy_prize_notes).</summary>
    public class prize
    {
        private readonly com.ixvavia.database.prize _prize = new com.ixvavia.database.prize();

        /// <summary>The ids of a form field "1,2,3," as a checked SQL id list ("" when none).</summary>
        internal static string Ids(string ids)
        {
            return string.Join(",", (ids ?? "").Split(',').Select(x => x.Trim()).Where(x => x != "").Select(x => XY.ToInt(x, -1)).Where(x => x > 0));
        }

        public IList<xy_prize_notes> GetPrizeNotes() { return _prize.GetPrizeNotes(); }

        public IList<xy_prize_notes> GetPrizeNotes(int pageSize, int pageIndex, out int count) { return _prize.GetPrizeNotes(pageSize, pageIndex, out count); }

        public IList<xy_prize_notes> GetPrizeNotes(int pageSize, int pageIndex, out int count, int uid) { return _prize.GetPrizeNotes(pageSize, pageIndex, out count, uid); }

        public int pGetDatasPrize() { return _prize.pGetDatasPrize(); }

        public xy_prize GetPrize() { return _prize.GetPrize(); }

        public xy_prize GetPrize(int id) { return _prize.GetPrize(id); }

        public xy_prize_notes GetUser(int id) { return _prize.GetUser(id); }

        public IList<xy_prize> GetPrizeImgss(int pageSize, int pageIndex, out int count) { return _prize.GetPrizeImgss(pageSize, pageIndex, out count); }

        /// <summary>每天可抽次数 of the user's VIP level (column Vip1..Vip9 of prize id); 0 below VIP 1.</summary>
        public int VipTimes(int uid, int prizeId)
        {
            int live = new VIP().GetUserLive(uid).Live;
            return live < 1 ? 0 : _prize.GetTimes(prizeId, "Vip" + Math.Min(live, 9));
        }

        /// <summary>A prize id drawn at random between the lowest and highest id.</summary>
        public int GetRandom()
        {
            return new Random().Next(_prize.GetPrizeMinID(), _prize.GetPrizeMaxID() + 1);
        }

        /// <summary>删除抽奖记录 (form id: "1,2,3,")</summary>
        public string Delete(NameValueCollection form)
        {
            string ids = Ids(form["id"]);
            if (ids == "") return Lng.Lang("MSG-0085");
            return _prize.Update("update xy_prize_notes set isdelete=1 where ID in(" + ids + ")") > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>作废 (form id: "1,2,3,")</summary>
        public string UpdatePrizeOrder(NameValueCollection form)
        {
            return _prize.UpdatePrizeOrder(Ids(form["id"]) + ",") > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>出货 (form id: "1,2,3,")</summary>
        public string SendPrize(NameValueCollection form)
        {
            return _prize.SendPrize(Ids(form["id"]) + ",") > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        private static void Fill(xy_prize p, NameValueCollection form)
        {
            p.Name = form["name"];
            p.Url = form["url"];
            p.EveryUse = XY.ToInt(form["everyuse"], 0);
            p.EverydayFree = XY.ToInt(form["everydayfree"], 0);
            p.EverydayNum = XY.ToInt(form["everydaynum"], 0);
            p.BeginNumber = XY.ToInt(form["beginnumber"], 0);
            p.EndNumber = XY.ToInt(form["endnumber"], 0);
            p.Vip1 = XY.ToInt(form["vip1"], 0);
            p.Vip2 = XY.ToInt(form["vip2"], 0);
            p.Vip3 = XY.ToInt(form["vip3"], 0);
            p.Vip4 = XY.ToInt(form["vip4"], 0);
            p.Vip5 = XY.ToInt(form["vip5"], 0);
            p.Vip6 = XY.ToInt(form["vip6"], 0);
            p.Vip7 = XY.ToInt(form["vip7"], 0);
            p.Vip8 = XY.ToInt(form["vip8"], 0);
            p.Vip9 = XY.ToInt(form["vip9"], 0);
        }

        /// <summary>添加奖品</summary>
        public string AddPrize(NameValueCollection form)
        {
            XY.Cache.Clear();
            var p = new xy_prize();
            Fill(p, form);
            return _prize.Add(p) > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>修改奖品 (form id)</summary>
        public string Add(NameValueCollection form)
        {
            XY.Cache.Clear();
            xy_prize p = _prize.GetPrize(XY.ToInt(form["id"], -1));
            if (p == null) return "奖品不存在";
            Fill(p, form);
            return _prize.Update(p) > 0 ? "200" : Lng.Lang("MSG-0085");
        }
    }
}
