using System.Collections.Generic;
using System.Collections.Specialized;
using com.ixvavia.model;

namespace com.ixvavia.business
{
    /// <summary>投票活动: contestants (vote_user), photos, slides, the vote rules.</summary>
    public class votes
    {
        private readonly com.ixvavia.database.votes _votes = new com.ixvavia.database.votes();

        public IList<vote_photos> GetImgByAN(string name, string account, int pageSize, int pageIndex, out int count)
        {
            return _votes.GetImgByAN(name, account, pageSize, pageIndex, out count);
        }

        public xy_live GetLiveById(int id) { return _votes.GetLiveById(id); }

        public vote_rules GetVipvotes() { return _votes.GetVipvotes(); }

        public IList<vote_log> getVoteT(int uid) { return _votes.getVoteT(uid); }

        public vote_user GetUserById(int id) { return _votes.GetUserById(id); }

        public IList<vote_user> getAllUserByVotes(int pageSize, int pageIndex, out int count)
        {
            return _votes.getAllUserByVotes(pageSize, pageIndex, out count);
        }

        public IList<vote_slides> getAllSlides() { return _votes.getAllSlides(); }

        private static string Result(long r)
        {
            XY.Cache.Clear();
            return r > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>删除照片 (form id)</summary>
        public string DelP(NameValueCollection form)
        {
            return Result(_votes.Delete<vote_photos>(XY.ToInt(form["id"], -1)));
        }

        /// <summary>添加照片</summary>
        public string Append(NameValueCollection form)
        {
            return Result(_votes.Add(new vote_photos { Account = form["account"], Name = form["name"], ImgUrl = form["imgurl"], Time = XY.NowTime }));
        }

        /// <summary>修改照片 (form id)</summary>
        public string AddPhotos(NameValueCollection form)
        {
            IList<vote_photos> list = _votes.GetDatas2<vote_photos>("select * from vote_photos where ID=" + XY.ToInt(form["id"], -1));
            if (list.Count == 0) return "照片不存在";
            vote_photos p = list[0];
            p.Account = form["account"];
            p.Name = form["name"];
            p.ImgUrl = form["imgurl"];
            return Result(_votes.Update(p));
        }

        /// <summary>删除参赛者 (form id)</summary>
        public string Delete(NameValueCollection form)
        {
            return Result(_votes.Delete<vote_user>(XY.ToInt(form["id"], -1)));
        }

        /// <summary>投票规则: votes a day for VIP 0..9 (form v0..v9) and per person (vnum).</summary>
        public string VRules(NameValueCollection form)
        {
            vote_rules r = _votes.GetVrules() ?? new vote_rules();
            r.v0 = XY.ToInt(form["v0"], 0); r.v1 = XY.ToInt(form["v1"], 0); r.v2 = XY.ToInt(form["v2"], 0);
            r.v3 = XY.ToInt(form["v3"], 0); r.v4 = XY.ToInt(form["v4"], 0); r.v5 = XY.ToInt(form["v5"], 0);
            r.v6 = XY.ToInt(form["v6"], 0); r.v7 = XY.ToInt(form["v7"], 0); r.v8 = XY.ToInt(form["v8"], 0);
            r.v9 = XY.ToInt(form["v9"], 0); r.vnum = XY.ToInt(form["vnum"], 0);
            return Result(r.ID > 0 ? _votes.Update(r) : _votes.Add(r));
        }

        /// <summary>添加幻灯</summary>
        public string AddSlides(NameValueCollection form)
        {
            return Result(_votes.Add(new vote_slides { Alt = form["alt"], Title = form["title"], Href = form["href"], Url = form["url"] }));
        }

        /// <summary>删除幻灯 (form id)</summary>
        public string DeleteSliders(NameValueCollection form)
        {
            return Result(_votes.Delete<vote_slides>(XY.ToInt(form["id"], -1)));
        }
    }
}
