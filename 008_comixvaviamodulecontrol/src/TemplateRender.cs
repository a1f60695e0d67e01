/*
 * Renders NVelocity templates from a site folder straight into the current HTTP response. The
 * constructor sets up a file-based engine rooted at the mapped folder, with UTF-8 input and
 * output. Put collects values into a context that is created on first use. Show merges a named
 * template with that context, writes the text as the whole response and ends the request, so every
 * Put must come before Show.
 */
using System;
using Commons.Collections;
using System.Web;
using System.IO;
using NVelocity;
using NVelocity.Context;
using NVelocity.Exception;
using NVelocity.App;
using com.ixvavia.common;
using System.Xml.Serialization;


namespace com.ixvavia.modulecontrol
{
    [XYAttribute("d7")]
    class TemplateRender
    {
        /// <summary>
        /// Initialised once in the constructor; template names passed to Show are resolved relative
        /// to its file loader path.
        /// </summary>
        VelocityEngine velocity = null;
        /// <summary>
        /// Stays null until the first Put or Show, either of which creates it on demand.
        /// </summary>
        IContext context = null;

        /// <summary>
        /// 构造方法:传入模版目录
        /// </summary>
        /// <param name="rootpath"></param>
        internal TemplateRender(string rootpath)
        {
            // rootpath is a virtual path such as "/theme/cp/", so mapping it to disk needs a
            // current HTTP context.
            String filepath = HttpContext.Current.Server.MapPath(rootpath);
            velocity = new VelocityEngine();
            ExtendedProperties ep = new ExtendedProperties();
            ep.AddProperty("resource.loader", "file");
            ep.AddProperty("file.resource.loader.path", filepath);
            ep.AddProperty("input.encoding", "utf-8");
            ep.AddProperty("output.encoding", "utf-8");
            velocity.Init(ep);
        }

        internal void Put(string _key, object _value)
        {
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
            // Every render adds the key "jq", which overwrites any value put earlier under that
            // name.
            context.Put("jq", "jQuery");
            NVelocity.Template vTemplate;
            try
            {
                vTemplate = velocity.GetTemplate(template);
                StringWriter sw = new StringWriter();
                vTemplate.Encoding = "utf-8";
                // The template is merged into an in-memory writer first, so a template error
                // thrown here happens before the response is cleared or written.
                vTemplate.Merge(context, sw);
                sw.Close();
                //清空流
                response.Clear();

                string Markers = sw.GetStringBuilder().ToString();
                response.Clear();
                response.Write(Markers);
                // Ending the response stops the request's processing, so code that follows a call
                // to Show does not run.
                response.End();
            }
            catch (NVelocity.Exception.ResourceNotFoundException ex)
            {
                throw ex;
            }
            catch (ParseErrorException ex)
            {
                throw ex;
            }
            catch (NVelocity.Exception.VelocityException ex)
            {
                throw ex;
            }
        }
    }
}
