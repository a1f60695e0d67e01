using System.Collections.Generic;
using System.Collections.Specialized;
using com.ixvavia.model;

namespace com.ixvavia.business
{
    /// <summary>积分商城订单 (xy_porder)</summary>
    public class porder
    {
        private readonly com.ixvavia.database.porder _porder = new com.ixvavia.database.porder();

        /// <summary>兑换下单 (flags in order: iscancel, issend, isdelete, isautom); the new id.</summary>
        public int AddOrders(string time, string pName, int pID, int pNumber, int pWorth, int usernum, string uname,
            string address, bool iscancel, bool issend, bool isdelete, bool isautom, string state)
        {
            return _porder.AddOrders(time, pName, pID, pNumber, pWorth, usernum, uname, address, iscancel, issend, isdelete, isautom, state);
        }

        public IList<xy_porder> GetList(int pageSize, int pageIndex, out int count)
        {
            return _porder.GetList(pageSize, pageIndex, out count);
        }

        /// <summary>The orders of user uid.</summary>
        public IList<xy_porder> GetList(int pageSize, int pageIndex, out int count, int uid)
        {
            return _porder.GetDatas<xy_porder>("xy_porder", pageSize, pageIndex, " where isdelete = 0 and usernum=" + uid, out count);
        }

        /// <summary>删除订单 (form id: "1,2,3,")</summary>
        public string Delete(NameValueCollection form)
        {
            string ids = prize.Ids(form["id"]);
            if (ids == "") return Lng.Lang("MSG-0085");
            return _porder.Update("update xy_porder set isdelete=1 where ID in(" + ids + ")") > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>作废订单</summary>
        public string UpdateOrder1(NameValueCollection form)
        {
            string ids = prize.Ids(form["id"]);
            return ids != "" && _porder.UpdateOrder1(ids) > 0 ? "200" : Lng.Lang("MSG-0085");
        }

        /// <summary>发货</summary>
        public string SendOrder(NameValueCollection form)
        {
            string ids = prize.Ids(form["id"]);
            return ids != "" && _porder.SendOrder(ids + ",") > 0 ? "200" : Lng.Lang("MSG-0085");
        }
    }
}
