/*
 * Adds, lists and deletes xy_links records through a LinkManage cast to General. The add and
 * delete methods report the outcome as the string "200" when the data layer reports more than zero
 * rows, and as the Lng.Lang("MSG-0085") text otherwise.
 */
using System.Collections.Generic;
using com.ixvavia.database;
using System.Collections.Specialized;
using com.ixvavia.model;

namespace com.ixvavia.business.View.Huodong
{
    public class huodongLinks
    {
        /// <summary>
        /// 添加友情链接
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Append(NameValueCollection form)
        {
            //添加
            LinkManage Links = new LinkManage();
            // Each link field comes straight from a posted form field with an href_ prefix;
            // missing fields are stored as null.
            xy_links link = new xy_links()
            {
                LinkHref = form["href_href"],
                LinkName = form["href_name"],
                LinkWindow = form["href_window"],
                Linkimg = form["href_img"]

            };
            long i = ((General)Links).Add(link);
            if (i > 0)
            {
                return "200";
            }

            return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 查询友情链接
        /// </summary>
        public IList<xy_links> GetLink()
        {
            LinkManage Links = new LinkManage();

            return ((General)Links).GetDatas<xy_links>();

        }

        /// <summary>
        /// 指定删除链接
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Delete(NameValueCollection form)
        {
            LinkManage Links = new LinkManage();

            // The record id comes from the evid field converted by XY.ToInt.
            long c = ((General)Links).Delete<xy_links>(XY.ToInt(form["evid"]));
            
            if (c > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }

    }
}
