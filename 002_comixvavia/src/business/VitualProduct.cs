/*
 * Soft-deletes xy_VitualProduct records and passes list queries through to the data layer. Each
 * delete method loads rows with database.VitualProduct, sets isdelete on each, and saves it with
 * Update. For each row whose Update returns a positive value, it writes a risk log entry and a
 * recycle-bin item. The delete methods return the string "200" when any row was found, or a
 * not-found message otherwise. The query methods create a new data-layer object on each call and
 * return its result unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using com.ixvavia.business.View.Account.Administrator;
using com.ixvavia.common.Enums;
using com.ixvavia.model;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.Control;

namespace com.ixvavia.business
{
    public class VitualProduct
    {
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string DeleteV(NameValueCollection form)
        {
            // DeleteV never reads form and calls GetDatas without a query, so every row that call
            // returns is marked deleted.
            var sys = new database.VitualProduct();
            IList<xy_VitualProduct> vplist = sys.GetDatas<xy_VitualProduct>();
            if (vplist.Count > 0)
            {
                for (int i = 0; i < vplist.Count; i++)
                {
                    xy_VitualProduct vbank = vplist[i];
                    // Rows stay in the table with the flag set. DeleteByName and DeleteAll select
                    // only rows with isdelete=0, so rows flagged here are skipped by them.
                    vbank.isdelete = true;
                    //回收站
                    long Update = sys.Update(vbank);
                    // The log entry and recycle item are written only when Update returns a
                    // positive value. An update that returns zero or less is skipped silently, and
                    // the loop goes on to the next row.
                    if (Update > 0)
                    {
                        Log.Risk(Lng.Lang("MSG-0097", Admin.Account, Lng.Lang("VitualProduct"), vbank.Name));
                        Recycle recycle = new Recycle();

                        // The recycle item records the logged-in user's account, which is read
                        // separately from Admin.Account used in the log message.
                        string UserName = View.Account.Account.LoginUser.Account;
                        recycle.DeleteItem(Update, Recycles.VitualProductss, vbank.Name, UserName);
                    }
                }
                // "200" is returned whenever the list was non-empty, even if no Update returned a
                // positive value.
                return "200";
            }
            else
            {
                return "该数据不存在！";
            }
        }

        /// <summary>
        /// 根据名字删除
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string DeleteByName(NameValueCollection form)
        {
            var sys = new database.VitualProduct();
            string sql = "";
            string p_card = form["p_card"];
            // Single quotes in p_card are doubled, so O'Neil becomes O''Neil inside the literal. A
            // missing p_card becomes an empty string and matches only rows whose Name is empty.
            sql = "select * from xy_VitualProduct  where Name ='" + (p_card ?? "").Replace("'", "''") + "' and isdelete=0";
            IList<xy_VitualProduct> vplist = sys.GetDatas<xy_VitualProduct>(sql);
            if (vplist.Count > 0)
            {
                for (int i = 0; i < vplist.Count; i++)
                {
                    xy_VitualProduct vbank = vplist[i];
                    vbank.isdelete = true;
                    //回收站
                    long Update = sys.Update(vbank);
                    if (Update > 0)
                    {
                        Log.Risk(Lng.Lang("MSG-0097", Admin.Account, Lng.Lang("VitualProduct"), vbank.Name));
                        Recycle recycle = new Recycle();

                        string UserName = View.Account.Account.LoginUser.Account;
                        recycle.DeleteItem(Update, Recycles.VitualProductss, vbank.Name, UserName);
                    }
                }
                return "200";
            }
            else
            {
                return "该数据不存在！";
            }
        }


        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string DeleteAll(NameValueCollection form)
        {
            var sys = new database.VitualProduct();
            string sql = "";
            string pid = form["pid"];
            int length;
            if (!string.IsNullOrEmpty(pid))
            {
                // pid must contain a comma, normally a trailing one, so "12," becomes "12". If pid
                // has no comma, LastIndexOf returns -1 and Remove throws.
                pid = pid.Remove(pid.LastIndexOf(","), 1);
                // The trimmed text is converted with ToInt, and the resulting number is
                // concatenated into the ID filter, giving ID=12 for the example above.
                length = pid.ToInt();
                sql = "select * from xy_VitualProduct  where ID=" + length + " and isdelete=0";

            }
            else
            {
                // With no pid, every row not already deleted is selected and soft-deleted.
                sql = "select * from xy_VitualProduct  where isdelete=0";
            }
            IList<xy_VitualProduct> vplist = sys.GetDatas<xy_VitualProduct>(sql);
            if (vplist.Count > 0)
            {
                for (int i = 0; i < vplist.Count; i++)
                {
                    xy_VitualProduct vbank = vplist[i];
                    vbank.isdelete = true;
                    //回收站
                    long Update = sys.Update(vbank);
                    if (Update > 0)
                    {
                        Log.Risk(Lng.Lang("MSG-0097", Admin.Account, Lng.Lang("VitualProduct"), vbank.Name));
                        Recycle recycle = new Recycle();

                        string UserName = View.Account.Account.LoginUser.Account;
                        recycle.DeleteItem(Update, Recycles.VitualProductss, vbank.Name, UserName);
                    }
                }
                return "200";
            }
            else
            {
                return "该数据不存在！";
            }
            
        }

        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="p"></param>
        /// <param name="p_2"></param>
        /// <param name="count"></param>
        /// <returns></returns>
         public IList<xy_VitualProduct> GetVlist(int p, int p_2, out int count,string name)
         {
             var sys = new database.VitualProduct();
             // The name filter is handed to the data layer's overload, and count is set by that
             // call.
             return sys.GetVlist(p, p_2, out count, name);
         }
        /// <summary>
        /// 分页查询
        /// </summary>
        /// <param name="p"></param>
        /// <param name="p_2"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public IList<xy_VitualProduct> GetVlist(int p, int p_2, out int count)
         {
             var sys = new database.VitualProduct();
             // This overload calls the data layer without a name filter, and count is set by that
             // call.
             return sys.GetVlist(p,p_2,out count);
         }

        public IList<xy_product> GetProductName()
        {
            database.VitualProduct vpt = new database.VitualProduct();
            return vpt.GetProductName();
        }
    }
}
