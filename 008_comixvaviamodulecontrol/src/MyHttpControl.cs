/*
 * An HTTP module that sets UTF-8 encoding and charset on the response and attaches two handlers of
 * one DataEngine to the request pipeline. BeginRequest goes to OnBeginRequest and
 * AcquireRequestState goes to ContextAcquireRequestState.
 */
using System;
using System.Text;
using System.Web;
using com.ixvavia.common;
using com.ixvavia.modulecontrol;


namespace com.ixvavia.modulecontrol
{
    [XYAttribute("d7", CreateTime="2013.4.20")]
    public class MyHttpControl : IHttpModule, System.Web.SessionState.IRequiresSessionState
    {
        public void Dispose()
        {

        }

        /// <summary>
        /// Each module instance has one DataEngine, and both pipeline handlers are bound to it, so
        /// any state it keeps is shared by the two handlers.
        /// </summary>
        DataEngine _deg = new DataEngine();

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="context"></param>
        public void Init(HttpApplication context)
        {

            context.Context.Response.ContentEncoding = System.Text.Encoding.GetEncoding("UTF-8");
            context.Context.Response.HeaderEncoding = System.Text.Encoding.GetEncoding("UTF-8");
            context.Context.Response.Charset = "UTF-8";
            // The pipeline raises BeginRequest before AcquireRequestState, so OnBeginRequest runs
            // first for every request and session state is available only in the second handler.
            context.BeginRequest += new EventHandler(_deg.OnBeginRequest);
            context.AcquireRequestState += new EventHandler(_deg.ContextAcquireRequestState);
        }
    }
}
