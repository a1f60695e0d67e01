/*
 * Wraps an NVelocity engine whose file loader reads UTF-8 templates from a mapped web folder.
 * Callers Put values into one context that is created lazily. Show then merges a named template
 * into a string, replaces the response body with it and ends the response. NVelocity parse,
 * not-found and other engine exceptions are rethrown as plain exceptions that carry only the
 * message.
 */
using System;
using System.Text;
using NVelocity;
using System.Web;
using System.IO;
using NVelocity.App;
using Commons.Collections;
using com.ixvavia.common;

namespace com.ixvavia.official
{
    [XYAttribute("d7")]
    class TemplateRender
    {
        VelocityEngine velocity = null;
        NVelocity.Context.IContext context = null;

        /// <summary>
        /// rootpath is a virtual path, and MapPath needs HttpContext.Current, so construction only
        /// works during a web request. Each instance initialises its own engine.
        /// </summary>
        internal TemplateRender(string rootpath)
        {
            string TemplateRootPath = HttpContext.Current.Server.MapPath(rootpath);
            velocity = new VelocityEngine();
            ExtendedProperties properties = new ExtendedProperties();
            properties.AddProperty("resource.loader", "file");//声明要使用的资源装载器类型
            properties.AddProperty("file.resource.loader.path", TemplateRootPath);//路径在此声明,上面的 "/" 代表web
            properties.AddProperty("input.encoding", "utf-8");
            properties.AddProperty("output.encoding", "utf-8");
            velocity.Init(properties);
        }

        internal void Put(string _key, object _value)
        {
            // The context is created on first use so that Put and Show share one instance
            // whichever is called first.
            if (context == null)
            {
                context = new VelocityContext();
            }
            context.Put(_key, _value);
        }

        internal void Show(string template)
        {
            if (context == null)
            {
                context = new VelocityContext();
            }
            HttpResponse response = HttpContext.Current.Response;
            // "jq" is set on every Show and replaces any value a caller put under that key.
            context.Put("jq", "jQuery");
            //解析,输出结果到页面
            try
            {
                //实例化模版
                Template velocireader = velocity.GetTemplate(template);
                //定义输出流
                StringWriter sw = new StringWriter();
                velocireader.Encoding = "utf-8";
                //解析模版,写入context中的键值,将结果输出在sw中
                velocireader.Merge(context, sw);
                //将资源释放
                sw.Close();
                //利用Response对象,将结果输出到页面
                response.Clear();
                string htmlout = sw.GetStringBuilder().ToString();
                response.Write(htmlout);
                // Response.End stops the request in ASP.NET by throwing ThreadAbortException. That
                // is not one of the NVelocity exceptions caught below, so it propagates and code
                // after Show does not run.
                response.End();
            }
            /*解析语法错误*/
            catch (NVelocity.Exception.ParseErrorException pe)
            {
                // Only the message is kept; the original exception's type and stack trace are not
                // passed on.
                throw new Exception(pe.Message);
            }
            /*资源(模版)没有找到异常*/
            catch (NVelocity.Exception.ResourceNotFoundException re)
            {
                // The message names the template with ".html" in place of ".svt", matching the
                // page URL form that DealWith maps to template names.
                throw new FileNotFoundException(re.Message.Replace(".svt", ".html"));
            }
            /*其他资源性异常 */
            catch (NVelocity.Exception.VelocityException e)
            {
                throw new Exception(e.Message);
            }
        }
    }
}
