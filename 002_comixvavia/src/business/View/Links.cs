/*
 * Adds, lists and deletes xy_links records based on posted form values, with each method creating
 * its own LinkManage and making one generic call on it. Adding and deleting return "200" when that
 * call returns a positive number, and otherwise return the text looked up for MSG-0085.
 */
using System.Collections.Generic;

using com.ixvavia.model;
using com.ixvavia.database;
using System.Collections.Specialized;

namespace com.ixvavia.business.View
{
    public class Links
    {
        /// <summary>
        /// 添加友情链接
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Append(NameValueCollection form)
        {
            LinkManage tgFriendlinkmgr = new LinkManage();
            // A form key that is absent yields null from NameValueCollection, so that property is
            // left null.
            xy_links tgFriendlink = new xy_links() { LinkHref = form["href_href"], LinkName = form["href_name"], LinkWindow = form["href_window"], Linkimg = form["href_img"] };
            long i = tgFriendlinkmgr.Add<xy_links>(tgFriendlink);
            if (i > 0) return "200"; else return Lng.Lang("MSG-0085");
        }


        /// <summary>
        /// 得到链接
        /// </summary>
        /// <returns></returns>
        public IList<xy_links> GetLink()
        {
            LinkManage tgFriendlinkmgr = new LinkManage();
            return tgFriendlinkmgr.GetDatas<xy_links>();

        }

        /// <summary>
        /// 删除链接
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Delete(NameValueCollection form)
        {
            LinkManage tgFriendlinkmgr = new LinkManage();
            // The record to remove is identified by the evid field after XY.ToInt conversion.
            long i = tgFriendlinkmgr.Delete<xy_links>(XY.ToInt(form["evid"]));
            if (i > 0) return "200"; else return Lng.Lang("MSG-0085");


        }
    }
}
