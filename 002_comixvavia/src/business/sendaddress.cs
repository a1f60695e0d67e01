/*
 * Manages the logged-in user's shipping addresses: it reads one record, edits or adds one from
 * posted form values, deletes records and returns a paged list. Storage is handed to
 * database.sendaddress. Edits and add return nothing; they report to the browser by writing
 * JavaScript alerts and redirects into the response. When the posted "default" value is exactly
 * "true", both call UpdateOther with the user's ID before saving. GetAdd(string) scopes its lookup
 * by the current user's ID.
 */
using com.ixvavia.business.View.Account;
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Web;

namespace com.ixvavia.business
{
    public class sendaddress
    {
       

        /// <summary>
        /// Shared data-access instance used by UGetAdd, GetAdd(string) and the Update calls in
        /// Edits. The delete, list and add paths create a new database.sendaddress on each call
        /// instead.
        /// </summary>
        private database.sendaddress _sendaddress = new database.sendaddress();

        /// <summary>
        /// 修改收货地址的时候需要查找一条信息修改
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_sendaddress UGetAdd(string id)
        {

            // Passes the id through with no user ID, unlike GetAdd(string), which adds the
            // logged-in user's ID to the lookup.
            return _sendaddress.UGetAdd(id);
        }

       


        /// <summary>
        /// 获取当前用户信息
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_sendaddress GetAdd(string id)
        {
            // uid stays 0 when LoginUser.Account is null, so the database lookup then runs with a
            // user ID of 0.
            int uid = 0;
            if (View.Account.Account.LoginUser.Account != null)
            {
                // The ID of the user record found for the logged-in account becomes the uid passed
                // to the lookup.
                xy_users users = new User().GetUserByAccount(View.Account.Account.LoginUser.Account);
                uid = users.ID;
            }
            return _sendaddress.GetAdd(id, uid);
        }

        //接收Post传递过来的参数
        public void Edits(System.Collections.Specialized.NameValueCollection para, System.Web.HttpContext context)
        {

            NameValueCollection form = para;
            // pid chooses where to go after a successful save. "myshop" goes to the address list
            // page. A value for which XY.ToInt gives more than zero goes to the select-address
            // page for that value. Any other value writes no redirect.
            string pid = form["pid"];
            // sid is the address id, loaded through GetAdd(string) so the lookup also carries the
            // current user's ID.
            string sid = form["sid"];
            try
            {
                XY.Cache.Clear();
                // Only the exact lowercase string "true" sets isdefault. A missing field or "True"
                // gives false.
                string _default = form["default"];
                bool isdefault;
                if (_default == "true")
                {
                    isdefault = true;
                }
                else
                {
                    isdefault = false;
                }
                // A null result ends the edit with an alert and a redirect to the address list,
                // and nothing is saved.
                xy_sendaddress sen = GetAdd(sid);
                if (sen == null)
                {
                    context.Response.Write("<script>alert('该地址不存在，或者被删除！');window.location.href='/shop/myshoplogin/6/1.html'</script>");
                }
                else
                {
                    // The phone value is checked after sdk.UnBBS. On a mismatch the method writes
                    // an alert and a redirect and returns before any field of sen is changed.
                    if (!XY.ValidationRegX(sdk.UnBBS(form["phone"]), "(\\d{11})|^((\\d{7,8})|(\\d{4}|\\d{3})-(\\d{7,8})|(\\d{4}|\\d{3})-(\\d{7,8})-(\\d{4}|\\d{3}|\\d{2}|\\d{1})|(\\d{7,8})-(\\d{4}|\\d{3}|\\d{2}|\\d{1}))$"))
                    {
                        context.Response.Write("<script>alert('手机号不合法！');window.location.href='/shop/myshoplogin/6/1.html'</script>");
                        return;
                    }
                    else
                    {
                        // An empty name writes an alert with no redirect, so the browser stays on
                        // the current page.
                        if (string.IsNullOrEmpty(sdk.UnBBS(form["name"])))
                        {
                            context.Response.Write("<script>alert('收货人姓名不能为空！');</script>");
                            return;
                        }
                        else
                        {
                            #region 赋值操作

                            // Fields are copied onto the loaded record, so the Update below writes
                            // back the same record that sid identified.
                            sen.name = sdk.UnBBS(form["name"]);            //赋值操作
                            sen.address = sdk.UnBBS(form["address"]);      //赋值操作
                            sen.phone = sdk.UnBBS(form["phone"]);          //赋值操作
                            sen.zcode = sdk.UnBBS(form["zcode"]);          //赋值操作
                            sen.isdefault = isdefault;                       //赋值操作

                            long o = 0;
                            #endregion
                            // For a default address, UpdateOther runs first with the user's ID,
                            // and sen is saved only when it returns more than zero. For example, a
                            // return of 0 leaves sen unsaved, yet the redirects below still run.
                            if (_default == "true")
                            {
                                xy_users users = new User().GetUserByAccount(View.Account.Account.LoginUser.Account);
                                int i = new database.sendaddress().UpdateOther(users.ID);
                                if (i > 0)
                                {
                                    o = _sendaddress.Update<xy_sendaddress>(sen);       //最终保存修改的操作
                                }
                            }
                            else
                            {
                                o = _sendaddress.Update<xy_sendaddress>(sen);       //最终保存修改的操作
                            }

                            //保存信息之后返回该页面

                            if (pid == "myshop")
                            {
                                context.Response.Write("<script>window.location.href='/shop/myshoplogin/6/1.html'</script>");
                            }
                            if (XY.ToInt(pid) > 0)
                            {
                                context.Response.Write("<script>window.location.href='/shop/selectadd/" + pid + ".html'</script>");
                            }

                        }
                    }
                }
            }
            catch
            {
                // Any exception in the try ends here. sid is JavaScript-string-encoded before it
                // is placed in the script, and the user is sent back to the edit page for that id.
                context.Response.Write("<script>alert('请检查用户名或详细地址不能包含特殊字符');window.location.href='/shop/edit/" + HttpUtility.JavaScriptStringEncode(sid) + "/myshop.html'</script>");

            }

        }


        //删除收货地址
        public int DelAdd(string id)
        {
            // Deletes by address id alone. DelAddByUId below also passes a user id to the database
            // layer.
            return new database.sendaddress().DelAdd(id);
        }

        //删除收货地址
        public int DelAddByUId(string id, int uid)
        {
            return new database.sendaddress().DelAddByUId(id, uid);
        }

        /// <summary>
        /// Arguments are passed through in the same order, and count receives whatever the database
        /// layer sets.
        /// </summary>
        public IList<xy_sendaddress> GetAdd(int p, int p_2, out int count, int id)
        {
            return new database.sendaddress().GetAdd(p, p_2, out count, id);
        }

        /// <summary>
        /// 新增收货地址
        /// </summary>
        /// <param name="paras">传入修改参数</param>
        /// <param name="context">用来做跳转</param>
        public void add(NameValueCollection paras, HttpContext context)
        {
            try
            {
                // Values come from sdk.Form(paras) here, whereas Edits reads the collection
                // directly.
                NameValueCollection form = sdk.Form(paras);
                #region 清除上次的记录
                XY.Cache.Clear();
                #endregion

                // The user is loaded before any validation. An exception here or anywhere below
                // reaches the catch at the end, which alerts and redirects to the add page.
                xy_users users = new User().GetUserByAccount(View.Account.Account.LoginUser.Account);      //获取用户的信息
                string name = sdk.UnBBS(form["name"]).ToString();            //收货人姓名
                string address = sdk.UnBBS(form["address"]).ToString();      //详细地址
                string phone = sdk.UnBBS(form["phone"]).ToString();          //收货人手机号码
                string zcode = sdk.UnBBS(form["zcode"]).ToString();          //邮政编码
                // The redirect target comes from the "add" field, not "pid" as in Edits, and is
                // matched the same way below.
                string pid = sdk.UnBBS(form["add"]).ToString();
                int uid = users.ID;                                            //用户ID
                bool _default;                                                 //是否设置为默认收货地址
                string _defalut = sdk.UnBBS(form["default"]);
                // The postal code is checked before the phone, so a form with both values bad
                // shows only the postal-code alert.
                if (XY.IsChinese(zcode))
                {
                    context.Response.Write("<script>alert('邮政编码不能为中文');window.location.href='/shop/myshoplogin/6/1.html'</script>");
                    return;
                }
                // Besides the pattern, the raw field must be 7 to 11 characters long. "0101234567"
                // (10 characters) passes the length test, while "010-12345678-123" (16 characters)
                // fails it even though it fits an extension pattern.
                if (!XY.ValidationRegX(sdk.UnBBS(form["phone"]), "(\\d{11})|^((\\d{7,8})|(\\d{4}|\\d{3})-(\\d{7,8})|(\\d{4}|\\d{3})-(\\d{7,8})-(\\d{4}|\\d{3}|\\d{2}|\\d{1})|(\\d{7,8})-(\\d{4}|\\d{3}|\\d{2}|\\d{1}))$") || form["phone"].Length > 11 || form["phone"].Length < 7)
                {
                    context.Response.Write("<script>alert('手机号不合法！');window.location.href='/shop/myshoplogin/6/1.html'</script>");
                    return;
                }
                if (_defalut == "true")
                {
                    _default = true;
                }
                else
                {
                    _default = false;
                }
                bool flag = false;                                            //插入记录之后判断返回状态

                if (string.IsNullOrEmpty(name))
                {
                    context.Response.Write("<script>alert('收货人姓名不能为空！');</script>");
                    return;
                }
                if (name.Length < 1)
                {
                    context.Response.Write("<script>alert('收货人姓名长度过短，最少1个字符！');</script>");
                    return;
                }
                // UpdateOther runs with the user's ID and its return is not checked, so the add
                // runs whatever it returns. This differs from Edits, where UpdateOther gates the
                // save.
                if (_defalut == "true")
                {
                    int i = new com.ixvavia.database.sendaddress().UpdateOther(users.ID);
                    flag = new database.sendaddress().add(name, address, phone, zcode, uid, _default);
                    // A redirect is written only when add returns true. If it returns false, the
                    // method ends without writing anything.
                    if (flag)
                    {
                        if (pid == "myshop")
                        {
                            context.Response.Write("<script>window.location.href='/shop/myshoplogin/6/1.html'</script>");
                        }
                        if (XY.ToInt(pid) > 0)
                        {
                            context.Response.Write("<script>window.location.href='/shop/selectadd/" + pid + ".html'</script>");
                        }
                        return;
                    }
                }
                else
                {
                    flag = new database.sendaddress().add(name, address, phone, zcode, uid, _default);
                    if (flag)
                    {
                        if (pid == "myshop")
                        {
                            context.Response.Write("<script>window.location.href='/shop/myshoplogin/6/1.html'</script>");
                        }
                        if (XY.ToInt(pid) > 0)
                        {
                            context.Response.Write("<script>window.location.href='/shop/selectadd/" + pid + ".html'</script>");
                        }
                        return;
                    }
                }
            }
            catch
            {
                // Any exception in the add path ends here, with an alert and a redirect to the add
                // page.
                context.Response.Write("<script>alert('用户名或详细地址不能包含特殊字符,请重新填写');window.location.href='/shop/add/myshop.html'</script>");
                return;
            }
        }
    }
}
