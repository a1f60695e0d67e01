/*
 * An IHttpModule that runs at the start of each request whose path ends in .html or .htm. It first
 * runs Eng to fill ConfigKey, then renders the same path as an NVelocity template with all those
 * values plus the HttpApplication.
 */
using System;
using System.Web; 

namespace web.Code
{
    public class Modles : IHttpModule
    {
        public void Dispose()
        { 
        }

        /// <param name="context"></param>
        public void Init(HttpApplication context)
        {
            context.BeginRequest += new EventHandler(context_BeginRequest);
        }

        void context_BeginRequest(object sender,EventArgs e)
        {
            var content = (HttpApplication)sender;
            content.Server.ScriptTimeout = 15;
            var localUrl = content.Request.Url.LocalPath; 
            // The path is lowercased, so ".HTML" also matches; other requests pass through
            // untouched.
            if (localUrl.ToLower().EndsWith(".html") || localUrl.ToLower().EndsWith(".htm"))
            {
                //游戏引擎
                var engine = new Eng(content);
                var templatedir = "/";
                TemplateRender render = new TemplateRender(templatedir);
                // Eng must run first, since it fills the set copied here.
                foreach (var keyVal in ConfigKey.Keys){
                        render.Put(keyVal.Key, keyVal.Value);
                    }
                render.Put("http_content", content);
                render.Show(localUrl);
            }
        }
    }
}
