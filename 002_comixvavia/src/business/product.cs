/*
 * Business layer for shop products. It validates admin form input for creating, editing,
 * restocking, recommending and deleting products, and it supplies the viewer's score and VIP level
 * to the shop listings. Form values arrive as a NameValueCollection. The admin methods mostly
 * return "200" on success, or a localized message from Lng.Lang otherwise. Add, Edits and
 * Delete(form) clear XY.Cache first. Card-type products also get one row per card number, plus
 * optional passwords and extra key/value rows, all linked by the new product's id. Deletion
 * through the form only flags rows as deleted and records them in the recycle bin.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Web;
using System.Security.Cryptography;

using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Order;


using com.ixvavia.engine;
using com.ixvavia.model;

using com.ixvavia.common.Enums;
using com.ixvavia.business.Control;
using com.ixvavia.business.View.Account.Administrator;
using com.ixvavia.database;

namespace com.ixvavia.business
{
    public class product
    {
        #region 商品操作
        /// <summary>
        /// Shared data-access object used by most methods; several calls create a fresh
        /// com.ixvavia.database.product for a single operation instead.
        /// </summary>
        private com.ixvavia.database.product _product = new com.ixvavia.database.product();


        /// <summary>
        /// 前台调用商品列表数据使
        /// </summary>
        /// <param name="p"></param>
        /// <param name="p_2"></param>
        /// <returns></returns>
        public IList<xy_product> GetProductBypClass(int atid, int p, int p_2, out int count, string order)
        {
            // Anonymous visitors pass score 0 and an empty VIP level to the data layer; for a
            // logged-in user, that user's score and VIP level are passed instead.
            string vip = "";
            int value = 0;
            var user = View.Account.Account.LoginUser;//当时登录用户
            if (user != null)
            {
                // LoginUser only supplies the account, so the full user row is loaded to get the
                // ID used for the score and VIP lookups.
                xy_users us = new View.Account.User().GetUserByAccount(user.Account);
                value = new score().GetScore(us.ID).score;
                vip = new score().GetVip(us.ID).Live.ToString();
            }

            IList<xy_pCategory> list = _product.GetClass(atid);//商品类型

            // Builds a comma-joined list of the category IDs found for atid, with a trailing
            // comma: categories 3 and 7 give "3,7,", and no categories give an empty string.
            string pp = "";
            for (int i = 0; i < list.Count; i++)
            {
                pp = pp + list[i].ID + ",";
            }

            return _product.GetProductBypClass(pp, p, p_2, out count, order, value, vip);//商品列表
        }
        /// <summary>
        /// Returns the first page of 10 products from a fresh data-layer object and discards the
        /// total count.
        /// </summary>
        public IList<xy_product> G()
        {
            int count = 0;
            return new com.ixvavia.database.product().GetList(10, 1, out count);

        }
        public string Add(NameValueCollection form)
        {
            // The cache is cleared before validation, so even a rejected submission empties it.
            XY.Cache.Clear();
            string Name = form["name"];//商品名称
            if (string.IsNullOrEmpty(form["name"]))
            {
                return Lng.Lang("MSG-0157");
            }
            int pClass = XY.ToInt(form["p_category"]);
            int index = XY.ToInt(form["index"]);
            // Each numeric field is checked for a negative value right after conversion; the first
            // failing check returns its message and nothing is saved.
            if (XY.ToInt(form["index"]) < 0) { return Lng.Lang("MSG-0164"); }
            string pIsAutomatically = "";//是否自动发货                                                                 
            string pIsAutomatic = "否";//是否自动发货  
            string isVirtual = form["isVirtual"];//是否虚拟
            // Only the value 实物 counts as a physical item. Any other isVirtual value, including
            // none, marks the product as auto-delivered and renames it to VirtualNum followed by
            // the isVirtual text.
            if (isVirtual == "实物") { pIsAutomatically = "否"; }
            else { pIsAutomatically = "是"; Name = form["VirtualNum"] + form["isVirtual"]; pIsAutomatic = "是"; }
            int pWorth = XY.ToInt(form["worth"]);//价格               
            if (XY.ToInt(form["worth"]) < 0) { return Lng.Lang("MSG-0158"); }
            int pSellNumber = XY.ToInt(form["sellnumber"]);//已售数量
            if (XY.ToInt(form["sellnumber"]) < 0) { return Lng.Lang("MSG-0160"); }
            int pNumber = XY.ToInt(form["number"]);//商品数量
            if (XY.ToInt(form["number"]) < 0) { return Lng.Lang("MSG-0159"); }
            string pIsRecommend = form["recommend"];//是否推荐
            string pIsDiscount = form["isDiscount"];
            string pDiscount = form["discount"];

            // Empty fields are forced to 0 here, after the negative checks, whatever XY.ToInt
            // returned for them.
            if (string.IsNullOrEmpty(form["index"])) { index = 0; }
            if (string.IsNullOrEmpty(form["worth"])) { pWorth = 0; }
            if (string.IsNullOrEmpty(form["sellnumber"])) { pSellNumber = 0; }
            if (string.IsNullOrEmpty(form["number"])) { pNumber = 0; }

            float Discount = 0;
            float Denominator = 0;
            // The discount field is a whole percentage: "85" gives a multiplier of 0.85 and a
            // stored value of 85, while an empty field gives 1 and 100. Denominator is what gets
            // saved as pDiscount.
            if (pDiscount != "")
            {
                string inum = (XY.ToInt(pDiscount) * 0.01).ToString();
                Discount = float.Parse(inum);
                Denominator = XY.ToInt(pDiscount);
            }
            else
            {
                Discount = float.Parse("1");
                Denominator = 100;
            }
            string pUpTime = form["upTime"];
            if (string.IsNullOrEmpty(form["upTime"])) { pUpTime = ""; }

            string pUnderTime = form["underTime"];
            if (string.IsNullOrEmpty(form["underTime"])) { pUnderTime = ""; }
           



            // Rejects the product when the up time is later than the down time, comparing the
            // XY.ToDateTime results of the possibly empty strings.
            if (XY.ToDateTime(pUpTime) > XY.ToDateTime(pUnderTime))
            {
                return "商品上架时间不能大于下架时间！";
            }


            string pIntroduce = form["html_html"];
            bool isdelete = false;

            string imgurl1 = form["img1"];
            string imgurl2 = form["img2"];
            string imgurl3 = form["img3"];
            string imgurl4 = form["img4"];
            string imgurl5 = form["img5"];
            string imgurl6 = form["img6"];
            string imgurl7 = form["img7"];
            string imgurl8 = form["img8"];
            string imgurl9 = form["img9"];
            string imgurl10 = form["img10"];
            int disp = 0;
            // With discounting on, the sale price is worth times the multiplier, converted through
            // XY.ToInt: worth 200 at 85 gives 170. Otherwise the sale price equals worth.
            if (pIsDiscount == "是") { disp = XY.ToInt(pWorth * Discount); }
            else { Discount = 1; disp = pWorth; }
            // The first three image URLs are required; the other seven may be empty.
            if (string.IsNullOrEmpty(form["img1"])) { return Lng.Lang("MSG-0161"); }
            if (string.IsNullOrEmpty(form["img2"])) { return Lng.Lang("MSG-0162"); }
            if (string.IsNullOrEmpty(form["img3"])) { return Lng.Lang("MSG-0163"); }
            string pVipNeed = form["vipNeed"];
            // Card-type products take the name field again, replacing the rename done above, and
            // need a non-empty card field.
            if (form["isVirtual"] == "卡类")
            {
                Name = form["name"];
                string card = form["card"];//卡号
                if (string.IsNullOrEmpty(card))
                {
                    return "卡号不能为空！";
                }
                string cardpass = form["cardpass"];//卡密
                string other = form["other"];//其它
                string othercont = form["othercont"];//其它值
                // Each textarea is split on any line-break style with empty lines dropped, so
                // pairing by index below is by position after blank lines are removed.
                string[] cards = card.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);//主数据从textarea1           
                string[] cardpasss = cardpass.Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);//主数据从textarea2                
                string[] others = (other ?? "").Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);//副数据从textarea1   
                string[] otherconts = (othercont ?? "").Split(new string[] { "\r\n", "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries);//副数据从textarea2            
                // count is the number of non-empty card lines and bounds both card loops below.
                int count = cards.Count();//获取数据行数                
                var user = com.ixvavia.business.View.Account.Account.LoginUser;//当时登录用户                
                // Needs a logged-in user; that user's ID is stored on every card row as Uid.
                xy_users us = new View.Account.User().GetUserByAccount(user.Account);
                DateTime addtime = DateTime.Now;
                string sendtime = "--";
                bool issend = false;
                bool isdeletes = false;
                // The product row is saved first, because its returned id links every card row and
                // extra row to it.
                long ids = _product.Add(new xy_product() { pName = Name, pWorth = pWorth, pSellNumber = pSellNumber, pNumber = pNumber, pVipNeed = pVipNeed, pIsRecommend = pIsRecommend, pIsVirtual = pIsAutomatically, pIsAutomatically = pIsAutomatic, pIsDiscount = pIsDiscount, pDiscount = Denominator, pUpTime = XY.ToDateTime(pUpTime), pUnderTime = XY.ToDateTime(pUnderTime), pIntroduce = pIntroduce, pClass = pClass, isdelete = isdelete, imgurl1 = imgurl1, imgurl2 = imgurl2, imgurl3 = imgurl3, imgurl4 = imgurl4, imgurl5 = imgurl5, imgurl6 = imgurl6, imgurl7 = imgurl7, imgurl8 = imgurl8, imgurl9 = imgurl9, imgurl10 = imgurl10, disprice = disp, index = index, what = form["isVirtual"] });
                // Card and extra rows are written only when the product insert returned a positive
                // id.
                if (ids > 0)//絮认存入成功
                {

                    // Without passwords, each extra line becomes a key with an empty value, and
                    // each card becomes a row with an empty password; lines holding only spaces
                    // are skipped.
                    if (string.IsNullOrEmpty(cardpass))//如果没卡角
                    {
                        if (others != null)//填充附属数据
                        {
                            for (int i = 0; i < others.Length; i++)
                            {
                                if (others[i].Trim() == "")
                                {
                                    continue;
                                }
                                else
                                {
                                    long ddaa = new com.ixvavia.database.product().Add(new xy_VtualKV()
                                     {
                                         pID = XY.ToInt(ids),
                                         Key = others[i],
                                         Values = ""
                                     }
                                     );
                                }

                            }
                        }
                        for (int i = 0; i < count; i++)
                        {
                            if (cards[i].Trim() == "")
                            {
                                continue;
                            }
                            else
                            {
                                // Every card row starts unsent and undeleted, with sendTime "--"
                                // and the single addTime taken before the insert.
                                long o = new com.ixvavia.database.product().Add(new xy_VitualProduct() { pId = XY.ToInt(ids), Name = Name, Uid = us.ID, cardId = cards[i], pswd = "", addTime = addtime, sendTime = sendtime, isSend = issend, sendUser = "", isdelete = isdeletes });
                            }
                        }
                    }
                    // With passwords, lines are paired by position: card i takes password i, and
                    // extra key i takes value i, with an empty fallback when the partner list is
                    // shorter. Cards A, B, C with passwords p1, p2 give A/p1, B/p2 and C with no
                    // password.
                    if (!string.IsNullOrEmpty(cardpass))//如果有卡角
                    {
                        if (others != null && otherconts != null)//填充附属数据
                        {
                            for (int i = 0; i < others.Length; i++)
                            {
                                if (others[i].Trim() == "")
                                {
                                    continue;
                                }
                                else
                                {
                                    long ddaa = new com.ixvavia.database.product().Add(new xy_VtualKV()
                                     {
                                         pID = XY.ToInt(ids),
                                         Key = others[i],
                                         Values = i < otherconts.Length ? otherconts[i] : ""
                                     }
                                     );
                                }
                            }
                        }
                        for (int i = 0; i < count; i++)
                        {
                            if (cards[i].Trim() == "")
                            {
                                continue;
                            }
                            else
                            {
                                long o = new com.ixvavia.database.product().Add(new xy_VitualProduct() { pId = XY.ToInt(ids), Name = Name, Uid = us.ID, cardId = cards[i], pswd = i < cardpasss.Length ? cardpasss[i] : "", addTime = addtime, sendTime = sendtime, isSend = issend, sendUser = "", isdelete = isdeletes });
                            }
                        }
                    }
                }
                return "200";//添充商品数据
            }
            else
            {
                // Non-card products are a single row, and success depends only on the insert
                // returning a positive id.
                long id = _product.Add(new xy_product() { pName = Name, pWorth = pWorth, pSellNumber = pSellNumber, pNumber = pNumber, pVipNeed = pVipNeed, pIsRecommend = pIsRecommend, pIsVirtual = pIsAutomatically, pIsAutomatically = pIsAutomatic, pIsDiscount = pIsDiscount, pDiscount = Denominator, pUpTime = XY.ToDateTime(pUpTime), pUnderTime = XY.ToDateTime(pUnderTime), pIntroduce = pIntroduce, pClass = pClass, isdelete = isdelete, imgurl1 = imgurl1, imgurl2 = imgurl2, imgurl3 = imgurl3, imgurl4 = imgurl4, imgurl5 = imgurl5, imgurl6 = imgurl6, imgurl7 = imgurl7, imgurl8 = imgurl8, imgurl9 = imgurl9, imgurl10 = imgurl10, disprice = disp, index = index, what = form["isVirtual"] });//严定商品save
                if (id > 0) { return "200"; }
                else { return Lng.Lang("MSG-0085"); }
            }

        }//新建商品




        /// <summary>
        /// 删除商品
        /// </summary>
        /// <returns></returns>
        public bool Delete(int pid)
        {
            int count = 0;
            IList<xy_product> list = _product.GetList(10, 1, out count);//查询全部数据绑定表单
            xy_product pt = new xy_product() { ID = pid };//获取选中ID
            int atid = XY.ToInt(pt.ID);
            // Deletes by the given id through the data layer and returns true only when the data
            // layer returns a positive count.
            int i = new com.ixvavia.database.product().DeleteProduce(atid);
            if (i > 0)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        ///  删除产品
        /// </summary>
        /// <param name="uID"></param>
        /// <returns></returns>
        public string DeleteProduce(NameValueCollection form)
        {
            // The pid is converted with XY.ToInt before the delete; a positive result from the
            // data layer means success.
            int atid = XY.ToInt(form["pid"]);
            int i = new com.ixvavia.database.product().DeleteProduce(atid);
            if (i > 0)
            {
                return "200";
            }
            else
            {
                return Lng.Lang("MSG-0085");
            }
        }
         /// <summary>
        ///  删除产品
        /// </summary>
        /// <param name="uID"></param>
        /// <returns></returns>
        public string DeleteProduce1(NameValueCollection form)
        {
            // Unlike DeleteProduce, this hands the pid text to DeleteProduce1 unconverted.
            string atid = form["pid"];
            int i = new com.ixvavia.database.product().DeleteProduce1(atid);
            if (i > 0)
            {
                return "200";
            }
            else
            {
                return Lng.Lang("MSG-0085");
            }
        }

        /// <summary>
        /// 根据ID查询用户
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        public xy_product GetProduct(int atid)
        {
            // Returns whatever the data layer finds; Edits and Adjust treat null as a missing or
            // deleted product.
            return _product.GetProduct(atid);
        }
        /// <summary>
        /// 编辑商品
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Edits(NameValueCollection form)
        {
            // As in Add, the cache is cleared before any validation.
            XY.Cache.Clear();
            int atid = XY.ToInt(form["atid"]);//获取选中ID
            int index = XY.ToInt(form["index"]);
            // A negative index is rejected; zero and positive values pass.
            if (XY.ToInt(form["index"]) < 0 && index != 0) { return Lng.Lang("MSG-0164"); }

            if (string.IsNullOrEmpty(form["name"])) { return Lng.Lang("MSG-0157"); }
            if (XY.ToInt(form["worth"]) < 0) { return Lng.Lang("MSG-0158"); }
            if (XY.ToInt(form["sellnumber"]) < 0) { return Lng.Lang("MSG-0160"); }
            // The discount is checked only when one is given, and only for being negative.
            if (!string.IsNullOrEmpty(form["discount"]) && double.Parse(form["discount"]) < 0) { return Lng.Lang("MSG-0185"); }

            string Discount1 = form["discount"];
            float Discount = 0;
            float Denominator = 0;
            // Same percentage rule as Add: "90" gives multiplier 0.9 and stored value 90, and an
            // empty field gives 1 and 100.
            if (Discount1 != "")
            {
                string inum = (XY.ToInt(Discount1) * 0.01).ToString();
                Discount = float.Parse(inum);
                Denominator = XY.ToInt(Discount1);
            }
            else
            {
                Discount = float.Parse("1");
                Denominator = 100;
            }

            // The stored record is loaded and edited in place, so any field not set below keeps
            // its saved value.
            var list = GetProduct(atid);
            if (list == null) { return "商品不存在，或者被删除"; }
            list.pName = form["name"];
            if (string.IsNullOrEmpty(form["worth"]))
            {
                list.pWorth = 0;
            }
            else { list.pWorth = XY.ToInt(form["worth"]); }
            int pWorth = XY.ToInt(form["worth"]);
            // With discounting on, the sale price is worth times the multiplier; otherwise it
            // equals worth.
            if (form["isDiscount"] == "是")
            {
                list.disprice = XY.ToInt(pWorth * Discount);
            }
            else { list.pDiscount = 1; list.disprice = pWorth; }
            if (string.IsNullOrEmpty(form["sellnumber"]))
            {
                list.pSellNumber = 0;
            }
            else
            {
                list.pSellNumber = XY.ToInt(form["sellnumber"]);
            }

            string pIntroduce = form["introduce"].ToString();

            // This check runs after some fields are already set on the loaded object, but nothing
            // is saved until Update, so a rejection leaves the stored product unchanged.
            if (XY.ToDateTime(form["upTime"]) > XY.ToDateTime(form["underTime"]))
            {
                return "商品上架时间不能大于下架时间！";
            }
            list.pVipNeed = form["vipNeed"];
            list.pIsRecommend = form["recommend"].Trim();
            list.pIsDiscount = form["isDiscount"];
            list.pDiscount = Denominator;
            list.pUpTime = XY.ToDateTime(form["upTime"]);
            list.pUnderTime = XY.ToDateTime(form["underTime"]);
            list.pIntroduce = form["html_html"];
            list.index = index;

            list.imgurl1 = form["img1"];
            list.imgurl2 = form["img2"];
            list.imgurl3 = form["img3"];
            list.imgurl4 = form["img4"];
            list.imgurl5 = form["img5"];
            list.imgurl6 = form["img6"];
            list.imgurl7 = form["img7"];
            list.imgurl8 = form["img8"];
            list.imgurl9 = form["img9"];
            list.imgurl10 = form["img10"];

            list.pClass = XY.ToInt(form["p_category"]);
            // Stock comes from the numbernow field and is floored at 0, so -5 stores 0.
            int pNumber = XY.ToInt(form["numbernow"]);

            if (pNumber <= 0)
            {
                list.pNumber = 0;
            }
            else { list.pNumber = pNumber; }

            // Reports success only when Update returns a positive value.
            long result = _product.Update(list);
            return result > 0 ? "200" : Lng.Lang("MSG-0085");
        }


        /// <summary>
        /// 库存调整
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Adjust(NameValueCollection form)
        {
            int atid = XY.ToInt(form["atid"]);//获取选中ID
            var list = GetProduct(atid);//获取选中ID的对象
            if (list == null) { return "商品不存在，或者被删除"; }
            // New stock is the current stock read fresh from the data layer, plus add, minus
            // reduce. Stock 10 with add 3 and reduce 5 gives 8; with reduce 15 it gives -2, which
            // stores 0.
            int add = XY.ToInt(form["add"]);//数量增加
            int reduce = XY.ToInt(form["reduce"]);//数量侄子
            int distank = add - reduce;//差值
            int pNumber = new com.ixvavia.database.product().GetList(atid);//当商品前库存
            int newNumber = distank + pNumber;//完成库存调整
            int r;

            // A positive result is stored as is and anything else as 0; if that update returns
            // zero or less, the error message is returned.
            if (newNumber > 0) { r = XY.ToInt(new com.ixvavia.database.product().UpdateNumber(atid, newNumber)); if (r > 0) { return "200"; } }
            if (newNumber <= 0) { r = XY.ToInt(new com.ixvavia.database.product().UpdateNumber(atid, 0)); if (r > 0) { return "200"; } }
            return Lng.Lang("MSG-0085");
        }

        /// <summary>
        /// 删除商品
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string Delete(NameValueCollection form)
        {
            // Clears the cache before the pid list is read.
            XY.Cache.Clear();
            string pstr = form["pid"];
            if (!string.IsNullOrEmpty(pstr))
            {
                var model = new com.ixvavia.database.product();

                // The pid text goes to GetDatas unchanged; an empty result returns MSG-0093 before
                // anything is touched.
                IList<xy_product> list = model.GetDatas<xy_product>(pstr);//查询出要删除的数据
                if (list.Count == 0)
                {
                    return Lng.Lang("MSG-0093");
                }

                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        xy_product product = list[i];
                        // Deletion is soft: the row is kept, with isdelete set, and saved through
                        // Update.
                        product.isdelete = true;
                        long ret = model.Update(product);
                        // Only a successful update writes the risk log and the recycle-bin entry,
                        // which receives Update's return value, the product name and the logged-in
                        // account.
                        if (ret > 0)
                        {
                            Log.Risk(Lng.Lang("MSG-0097", Admin.Account, Lng.Lang("Product"), product.pName));
                            var c = new Control.Recycle();

                            string account = View.Account.Account.LoginUser.Account;
                            c.DeleteItem(ret, Recycles.Products, product.pName, account);
                        }
                    }
                    // Returns "200" once every row has been tried, whether or not each update
                    // succeeded.
                    return "200";
                }
                else
                {
                    return Lng.Lang("MSG-0167");
                }
            }
            return Lng.Lang("MSG-0167");

        }





        /// <summary>
        /// 商品查询 --查询商品用
        /// </summary>
        /// <param name="p">当前页</param>
        /// <param name="p_2">每页条数</param>
        /// <param name="count">查询结果总条数</param>
        /// <param name="order">排序条件</param>
        /// <returns></returns>
        public IList<xy_product> GetList(int p, int p_2, out int count, string order)
        {
            // Anonymous visitors get score 0 and an empty VIP level; for a logged-in user, that
            // user's score and VIP level are passed, as in GetProductBypClass.
            if (View.Account.Account.LoginUser == null) return _product.GetList(p, p_2, out count, order, 0, "");
            xy_users us = new View.Account.User().GetUserByAccount(View.Account.Account.LoginUser.Account);
            xy_score sc = new score().GetScore(us.ID);
            xy_live live = new score().GetVip(us.ID);
            return _product.GetList(p, p_2, out count, order, sc.score, live.Live.ToString());

        }

        /// <summary>
        /// 查询商品(无过滤)
        /// </summary>
        /// <param name="p">当前页</param>
        /// <param name="p_2">每页条数</param>
        /// <param name="count">查询结果总条数</param>
        /// <returns></returns>
        public IList<xy_product> GetList(int p, int p_2, out int count)
        {
            // Unfiltered listing, passing no score or VIP values.
            return _product.GetList(p, p_2, out count);
        }

        public IList<xy_product> GetLis()
        {
            return _product.GetLis();
        }
        public IList<xy_slides> GetSlides()
        {
            // Slides come from the huodongs model, not the product data layer.
            var model = new huodongs();
            return model.GetSlides();
        }

        public IList<xy_product> GetLists(int p, int p_2, out int count)
        {
            return _product.GetLists(p, p_2, out count);
        }


        public IList<xy_product> MyGetList(int p, int p_2, out int count)
        {
            return _product.MyGetList(p, p_2, out count);
        }

        /// <summary>
        /// 查询商品(带过滤)
        /// </summary>
        /// <param name="p">当前页</param>
        /// <param name="p_2">每页条数</param>
        /// <param name="count">查询结果总条数</param>
        /// <param name="pclass">推荐分类</param>
        /// <returns></returns>
        public IList<xy_product> GetList(int p, int p_2, out int count, int pclass)
        {
            // Passes the recommendation class straight to the data layer.
            return _product.GetList(p, p_2, out count, pclass);
        }

        /// <summary>
        /// 批量推荐
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string TJAll(NameValueCollection form)
        {
            string pstr = form["pid"];
            if (!string.IsNullOrEmpty(pstr))
            {
                // The pid list is comma-separated and empty entries are skipped, so "3,5," updates
                // 3 and 5.
                string[] arry = pstr.Split(',');
                for (int i = 0; i < arry.Count(); i++)
                {
                    if (arry[i].ToString() != "")
                    {
                        var model = new com.ixvavia.database.product();
                        xy_product product = model.GetDatas(XY.ToInt(arry[i].ToString()));
                        if (product == null)
                        {
                            // The loop stops at the first unknown id and returns MSG-0093;
                            // products earlier in the list stay updated.
                            return Lng.Lang("MSG-0093");
                        }

                        long ret;
                        // Every product found is saved as recommended, but the risk log is written
                        // only when the flag actually changed.
                        if (product.pIsRecommend != "是")
                        {
                            product.pIsRecommend = "是";
                            ret = model.Update(product);

                            if (ret > 0)
                            {
                                Log.Risk(Lng.Lang("MSG-0097", Admin.Account, Lng.Lang("Product"), product.pName));
                            }
                        }
                        else
                        {

                            product.pIsRecommend = "是";
                            ret = model.Update(product);
                        }


                    }

                }

                // MSG-0150 is returned after the whole list is processed.
                return Lng.Lang("MSG-0150");
            }
            return Lng.Lang("MSG-0167");
        }

        /// <summary>
        /// 批量推荐
        /// </summary>
        /// <param name="form"></param>
        /// <returns></returns>
        public string QxTJAll(NameValueCollection form)
        {
            string pstr = form["pid"];
            if (!string.IsNullOrEmpty(pstr))
            {
                // Mirrors TJAll but sets the flag to 否, with the same comma parsing and the same
                // early return on an unknown id.
                string[] arry = pstr.Split(',');
                for (int i = 0; i < arry.Count(); i++)
                {
                    if (arry[i].ToString() != "")
                    {
                        var model = new com.ixvavia.database.product();
                        xy_product product = model.GetDatas(XY.ToInt(arry[i].ToString()));
                        if (product == null)
                        {
                            return Lng.Lang("MSG-0093");
                        }

                        long ret;

                        if (product.pIsRecommend != "否")
                        {
                            product.pIsRecommend = "否";
                            ret = model.Update(product);

                            if (ret > 0)
                            {
                                // The log message here uses key MSG-0150 rather than MSG-0097 as
                                // in TJAll.
                                Log.Risk(Lng.Lang("MSG-0150", Admin.Account, Lng.Lang("Product"), product.pName));
                            }
                        }
                        else
                        {

                            product.pIsRecommend = "否";
                            ret = model.Update(product);
                        }

                    }
                }
                return Lng.Lang("MSG-0150");
            }
            return Lng.Lang("MSG-0167");
        }
        #endregion
    }
}
