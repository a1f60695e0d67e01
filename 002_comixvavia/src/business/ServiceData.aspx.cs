/*
 * Serves an external JSON query interface in which every reply is an OutJson with a numeric code.
 * Requests are first checked against /config/ServiceData.config: a missing file gives -998, an
 * unknown ak or a wrong sign gives -999, and any exception during these checks gives -9991.
 * Requests that pass get JSON headers and are dispatched on v to OutManage.Seach_V1. An unhandled
 * page error is logged by ServiceData_Error and answered with -500.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Cryptography;
using com.ixvavia.business.View.Account;
using com.ixvavia.business.View.Games;
using com.ixvavia.business.View.Order;
using com.ixvavia.model;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.IO;

namespace com.ixvavia.business
{
    /// <summary>
    /// Shape of each reply written here: code carries the outcome, and Data stays null in every
    /// reply this page builds itself.
    /// </summary>
    class OutJson
    {
        public int code = 0;
        public string Data = null;
    }


    public class ServiceData : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // The handler is attached before any other work, so an error later in the request
            // still produces the -500 JSON body.
            this.Error += new EventHandler(ServiceData_Error);

            HttpResponse Response1 = Response;
            try
            {
                //文件是否存在
                string path = Request.MapPath("/config/ServiceData.config");
                if (!File.Exists(path))
                {
                    Response1.Write(XY.JToJson(new OutJson
                    {
                        Data = null,
                        code = -998
                    }));
                    return;
                }
                XmlDocument docm = new XmlDocument();
                // With no resolver, loading the config does not fetch any external resource that
                // the XML refers to.
                docm.XmlResolver = null;
                docm.Load(path);

                //验证权限
                string ak = Request.Params["ak"];
                string sk = null;
                string pic = Request.Params["pic"];
                // Each child of the root is expected to hold ak and sk elements, and the first
                // child whose ak text equals the request's ak wins. A child without an ak element
                // makes SelectSingleNode return null and InnerText throw, which the catch turns
                // into -9991.
                foreach (XmlNode node in docm.DocumentElement.ChildNodes)
                {
                    if (node.SelectSingleNode("ak").InnerText == ak)
                    {
                        sk = node.SelectSingleNode("sk").InnerText;
                        break;
                    }
                }
                // The string passed to XY.MD5 is pic, the number 20992, ak, sk and pic again. For
                // example, pic "p", ak "a" and sk "s" give "p20992asp". A null sk concatenates as
                // empty text, so this line runs even when no ak matched.
                string sign = XY.MD5(pic + 20992 + ak + sk + pic);
                // sk is checked here so that an unmatched ak is rejected whatever sign was sent.
                // The sign comparison ignores case.
                if (sk == null || !string.Equals(sign, Request.Params["sign"], StringComparison.OrdinalIgnoreCase))
                {
                    Response1.Write(XY.JToJson(new OutJson
                    {
                        Data = null,
                        code = -999
                    }));
                    return;
                }
            }
            catch
            {
                Response1.Write(XY.JToJson(new OutJson
                {
                    Data = null,
                    code = -9991
                }));
                return;
            }
            // Anything buffered before this point is dropped so the body holds only the JSON that
            // follows.
            Response1.Clear();
            Response1.ContentEncoding = System.Text.Encoding.GetEncoding("utf-8");
            Response1.ContentType = "application/Json";
            Response1.Charset = "utf-8";

            string v = Request.Params["v"];
            // Only "1" is handled. Seach_V1 writes its own reply and returns; a missing or other v
            // falls through to code -1.
            switch (v)
            {
                case "1": new OutManage().Seach_V1(Request, Response); return;
            }

            Response1.Write(XY.JToJson(new OutJson
            {
                Data = null,
                code = -1
            }));
        }

        private void ServiceData_Error(object sender, EventArgs e)
        {
            // Clearing the error stops ASP.NET from rendering its own error page, leaving the -500
            // JSON as the response.
            Exception ex = Server.GetLastError();
            Server.ClearError();

            if (ex != null)
            {
                Log.Error("对外接口错误：" + ex.Message + "\r\n错误详细信息：\r\n" + ex.StackTrace);
            }
            Response.Write(XY.JToJson(new OutJson
            {
                Data = null,
                code = -500
            }));
        }
    }
}
