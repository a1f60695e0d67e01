/*
 * Serves a JSON endpoint page. Page_Load picks an action from the "post" request parameter, fills
 * an AjaxJson reply and writes it serialized by XY.JToJson. CpsApi_Error turns an unhandled page
 * error into a 500 reply of the same shape.
 */
using System;
using System.Web;
using com.ixvavia.model;
using com.ixvavia.database;

namespace com.ixvavia.business.CPS
{
    public class CpsApi : System.Web.UI.Page
    {
        void CpsApi_Error(object sender, EventArgs e)
        {
            // Reports the last server error as Results 500 with its message in Data. ClearError
            // stops the default error page, so only this JSON is written.
            var msg = new AjaxJson { Message = "服务器错误", Results = 500 };
            msg.Data = "[" + Server.GetLastError().Message + "](仅调试输出,正式版此值无效)";
            Server.ClearError();
            Response.Write(XY.JToJson(msg));
        }
        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached here, so it only covers errors raised after this point of
            // the page cycle.
            Error += CpsApi_Error;
            Response.Clear();
            // The 404 default is what "apply" returns, since that case sets nothing. A missing or
            // unknown post value gets 701.
            var msg = new AjaxJson { Message = "未找到指定的方法", Results = 404 };
            var post = Request.Params["post"];
            ICPSystem cps = new CPSystem();
            switch (post)
            {
                case "reg"://用户注册
                    cps.ProReg(Request, out msg);
                    break;
                case "apply":
                    break;
                default:
                    msg.Results = 701;
                    msg.Message = "post 参数为空";
                    break;
            };
            Response.Write(XY.JToJson(msg));
        }
        //输出json对象
        public class AjaxJson
        {
            /// <summary>
            /// 处理结果
            /// 404未找到方法,200操作成功，201参数出错
            /// </summary>
            public int Results { get; set; }
            /// <summary>
            /// 服务器返回的提示
            /// </summary>
            public string Message { get; set; }
            /// <summary>
            /// 返回数据
            /// </summary>
            public object Data { get; set; }
        }
    }
}
