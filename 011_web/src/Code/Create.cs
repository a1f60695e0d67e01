/*
 * Builds an engine interface file from request fields. The model is filled from the form, its
 * domains are split out and its file code is encrypted with KEY. It is then serialized into a
 * dated folder under /download, and the response ends with a link to the file. A missing author,
 * or a path that leaves the dated folder, redirects to /c.html instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Web;
using com.ixvavia;
using com.ixvavia.games.engine;
namespace web.Code
{
    /// <summary>
    /// 创建接口器
    /// </summary>
    public class Create
    {
        string KEY = "YOUR_ENGINE_3DES_KEY";

        internal void OnCreate(HttpApplication content) { 
            var data=content.Request.Params;
            // Response.Redirect with one argument ends the response, so no model is built without
            // an author.
            if(string.IsNullOrEmpty(data["author"])){
                content.Response.Clear();
                content.Response.Redirect("/c.html");
            }
            var model = new EngineModel()
            {
                Author=data["author"],
                Additional =data["additional1"],
                Additional2=data["additional2"],
                Key= data["key"],
                Name = data["name"],
                Ver=data["ver"],
                X2="",
                Company="IXVAVIA",
                Domain=new List<string>(),
                Code="",
            };
            // Commas and pipes both separate domains and empty pieces are dropped, so
            // "a.com,,b.com|c.com" yields three entries; a missing domain gives an empty list.
            var domains = (data["domain"] ?? "").Split(new[] { ',', '|' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var domain in domains)
            {
                if (string.IsNullOrEmpty(domain)) continue;
                model.Domain.Add(domain);
            }
            model.Code = XY.Encrypt3DES(data["filecode"], KEY);
            // With name "demo" and ver "2" the file is demo_2 and the path
            // /download/<yyyyMMdd>/demo_2.eng.
            var filename = model.Name+"_"+model.Ver;
            string folder = "/download/"+XY.NowTime.ToString("yyyyMMdd");
            string path = folder+"/"+filename+".eng";
            string folderPath = Path.GetFullPath(content.Server.MapPath(folder)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string fileName = Path.GetFullPath(content.Server.MapPath(path));
            // A name or ver holding '/' or '..' resolves outside the dated folder, so the file's
            // parent directory must equal that folder exactly.
            if (!string.Equals(Path.GetDirectoryName(fileName), folderPath, StringComparison.OrdinalIgnoreCase))
            {
                content.Response.Clear();
                content.Response.Redirect("/c.html");
                return;
            }
            LoadPort.Serialize(model, (fileName)); 
            content.Response.Clear();
            content.Response.Write("接口生成成功!!!<br/><br/><br/><a href='"+HttpUtility.HtmlEncode(path)+"'>下载 "+HttpUtility.HtmlEncode(filename)+" 接口文件!</a>");
            // Ending here means the module's template rendering never runs for this page.
            content.Response.End();
        }
    }
}
