/*
 * Renders a template file through NVelocity. The constructor points a file resource loader at a
 * mapped folder, with UTF-8 in and out. Put collects variables in a context, and Show merges the
 * named template into a string, replaces the response with it and ends the request.
 */
using System;
using NVelocity.App;
using Commons.Collections;
using NVelocity.Context;
using System.IO;
using NVelocity;
using NVelocity.Runtime;
using System.Web;

namespace web.Code
{
    /// <summary>
    /// 页面渲染器
    /// </summary>
    internal class TemplateRender
    {
        VelocityEngine velocity = null;
        IContext context = null;


        internal TemplateRender(string rootpath)
        {
            // rootpath is a virtual path; "/" maps to the site root, so template names are
            // site-relative paths.
            var dir = HttpContext.Current.Server.MapPath(rootpath);
            velocity = new VelocityEngine();
            ExtendedProperties properties = new ExtendedProperties();
            properties.AddProperty(RuntimeConstants.RESOURCE_LOADER, "file");
            properties.AddProperty(RuntimeConstants.FILE_RESOURCE_LOADER_PATH, dir);
            properties.AddProperty(RuntimeConstants.INPUT_ENCODING, "utf-8");//输入文件的编码
            properties.AddProperty(RuntimeConstants.OUTPUT_ENCODING, "utf-8");//输出文件的编码
            velocity.Init(properties);
        }

        /// <summary>
        /// 添加变量
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_value"></param>
        internal void Put(string _key, object _value)
        {
            // The context is created lazily both here and in Show, so Show works even when Put was
            // never called.
            if (context == null)
            {
                context = new VelocityContext();
            }
            context.Put(_key, _value);
        }

        /// <summary>
        /// 输出文件内容
        /// </summary>
        /// <param name="template"></param>
        internal void Show(string template)
        {
            if (context == null)
            {
                context = new VelocityContext();
            }
            var response = HttpContext.Current.Response;
            // Set last, so it overrides any "jq" value put earlier.
            context.Put("jq","jQuery");
            try
            {
                var t1 = velocity.GetTemplate(template);
                t1.Encoding = "utf-8";
                // The merge goes into a buffer before Clear, so a failing template leaves the
                // response unwritten by this method.
                StringWriter writer = new StringWriter();
                t1.Merge(context, writer);
                writer.Close();
                response.Clear();
                var html = writer.GetStringBuilder().ToString();
                response.Write(html);
                response.End();
            }
            catch (NVelocity.Exception.ParseErrorException ex)
            {
                // Each NVelocity failure is rethrown as a plain exception carrying only its
                // message.
                throw new Exception(ex.Message);
            }
            catch (NVelocity.Exception.ResourceNotFoundException ex)
            {
                // A missing template becomes FileNotFoundException, with ".svt" in the message
                // shown as ".html".
                throw new FileNotFoundException(ex.Message.Replace(".svt", ".html"));
            }
            catch (NVelocity.Exception.VelocityException ex)
            {
                throw new Exception(ex.Message);
            }
        }

    }


}
