using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using com.ixvavia.model;

namespace com.ixvavia.business.View.Games
{
    /// <summary>
    /// 新手卡/礼包: card groups (xy_gamecard: name, game, server, VIP level needed) and their codes
    /// (xy_cards, one code a row); a claimed code is copied into xy_mycard. A 点卡 (point card) is
    /// a code "卡号,密码" in a group whose CInfo holds its face value.
    /// </summary>
    public class GameCards
    {
        private readonly com.ixvavia.database.GameCards _cards = new com.ixvavia.database.GameCards();

        public object GetGiftServerByGid(string gid, int showgroup) { return _cards.GetGiftServerByGid(gid, showgroup); }

        public IList GetGiftCardByGid(string gid) { return (IList)_cards.GetGiftCardByGid(gid); }

        public DataSet GetMyNewsCard(string userid, int pageSize, int pageIndex) { return _cards.GetMyNewsCard(userid, pageSize, pageIndex); }

        public DataSet GetMyNewsCardCount(string userid) { return _cards.GetMyNewsCardCount(userid); }

        private static string Result(long r)
        {
            XY.Cache.Clear();
            return r > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>添加礼包 (form cname, compgame, compserver, vip, canrepeat, cinfo, chtml)</summary>
        public string Append(NameValueCollection form)
        {
            if (string.IsNullOrEmpty(form["cname"])) return "请输入礼包名称";
            return Result(_cards.Add(new xy_gamecard
            {
                CName = form["cname"].Trim(),
                GameId = XY.ToInt(form["compgame"], 0),
                ServerId = XY.ToInt(form["compserver"], 0),
                VIP = XY.ToInt(form["vip"], 0),
                CanRepeat = form["canrepeat"] == "on",
                CInfo = form["cinfo"],
                Chtml = form["chtml"]
            }));
        }

        private string AddCodes(int cardId, IEnumerable<string> codes)
        {
            if (_cards.GetDatas2<xy_gamecard>("select * from xy_gamecard where ID=" + cardId).Count == 0) return "礼包不存在";
            int n = 0;
            foreach (string code in codes)
            {
                if (code.Trim() == "") continue;
                if (_cards.Add(new xy_cards { CardId = cardId, CardInfo = code.Trim(), IsReceive = false }) > 0) n++;
            }
            XY.Cache.Clear();
            return n > 0 ? "200" : "没有可导入的卡号";
        }

        /// <summary>开卡: the codes of form cards (one a line) join group cardid.</summary>
        public string xinka(NameValueCollection form)
        {
            return AddCodes(XY.ToInt(form["cardid"], -1), (form["cards"] ?? "").Split('\n'));
        }

        /// <summary>开卡 from an uploaded text file (form file: its site path, one code a line).</summary>
        public string xinkatxt(NameValueCollection form)
        {
            string path = HttpContext.Current.Server.MapPath(form["file"] ?? "");
            if (!File.Exists(path)) return "文件不存在";
            return AddCodes(XY.ToInt(form["cardid"], -1), File.ReadAllLines(path));
        }

        /// <summary>导入 (the same as xinkatxt).</summary>
        public string xinkatxt_daoru(NameValueCollection form)
        {
            return xinkatxt(form);
        }

        /// <summary>删除卡号 (form id)</summary>
        public string xinka_del(NameValueCollection form)
        {
            return Result(_cards.Delete("delete from xy_cards where ID=" + XY.ToInt(form["id"], -1)));
        }

        /// <summary>领取: the signed-in user claims a code of group cardid (form compgame, compserver, cardid).</summary>
        public string xinka_lingqu(NameValueCollection form)
        {
            xy_users user = Account.Account.LoginUser;
            if (user == null) return "请先登录";
            return _cards.GetMyCard(user.ID, XY.ToInt(form["compgame"], 0), XY.ToInt(form["compserver"], 0), XY.ToInt(form["cardid"], -1));
        }

        /// <summary>删除礼包 with its codes (form cardname, compgame, compserver)</summary>
        public string DelGroupCard(NameValueCollection form)
        {
            XY.Cache.Clear();
            return _cards.DelGroupCard(form["cardname"], form["compgame"], form["compserver"]);
        }

        /// <summary>点卡充值: uses the unused point card and returns its value; 0 when there is none.</summary>
        public int xinka_chongcha(string cardNo, string password)
        {
            string code = (cardNo ?? "") + "," + (password ?? "");
            string sql = "select * from xy_cards where [IsReceive]=0";
            XY.Cache.Delete(XY.MD5(sql));
            xy_cards card = _cards.GetDatas2<xy_cards>(sql).FirstOrDefault(c => c.CardInfo == code);
            if (card == null) return 0;
            IList<xy_gamecard> group = _cards.GetDatas2<xy_gamecard>("select * from xy_gamecard where ID=" + card.CardId);
            int value = group.Count == 0 ? 0 : XY.ToInt(group[0].CInfo, 0);
            if (value <= 0) return 0;
            card.IsReceive = true;
            XY.Cache.Clear();
            return _cards.Update(card) > 0 ? value : 0;
        }
    }
}
