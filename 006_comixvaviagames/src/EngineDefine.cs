/*
 * Turns an encrypted engine file into a compiled assembly for the current site. Ass loads
 * /config/gameengine/<name>.eng and refuses when the request host is not in that file's Domain
 * list. It then decrypts the stored Code with 3DES and wraps it in using directives, assembly
 * attributes and the com.ixvavia.games namespace. Finally it compiles the result against System,
 * System.Web and three bin assemblies. Failures come back through the errors list, which every
 * caller checks before using the assembly.
 */
using System;
using System.Text;
using System.Reflection;
using com.ixvavia.games.engine;
using com.ixvavia.common;
using System.Collections.Generic;
using System.Web;
namespace com.ixvavia.games
{
    /// <summary>
    /// 引擎程序集添加,含安全机制
    /// </summary>
    class EngineDefine
    {
        /// <summary>
        /// 引擎程序集添加
        /// </summary>
        /// <param name="name">引擎文件夹的名称</param>
        /// <param name="errors">返回错误</param>
        /// <returns>返回生成的程序集名称</returns>
        internal Assembly Ass(string name, out List<string> errors)
        {
            // Compiled output goes under /upload/temp/, which is passed to CodeDom.Compile as its
            // working folder.
            string addTemp = HttpContext.Current.Server.MapPath("/upload/temp/"); //临时目录
            string binDir = HttpContext.Current.Server.MapPath("/bin/");
            string[] mydll = new string[]{ 
                "System.dll",
                "System.Web.dll",
                binDir + "com.ixvavia.model.dll", 
                binDir + "com.ixvavia.common.dll",
                binDir + "com.ixvavia.DB.Interface.dll"
            };
            // Only the text before the first '|' names the file, so a PortEngine of abc|x loads
            // /config/gameengine/abc.eng. A missing file makes the FileStream inside DeSerialize
            // throw rather than add to errors.
            string _path = "/config/gameengine/" + name.Split('|')[0] + ".eng";
            string path = HttpContext.Current.Server.MapPath(_path);
            string _code = "";
            var model = LoadPort.DeSerialize<engine.EngineModel>(path);
            var hosts = HttpContext.Current.Request.Url.Host;
            bool issub = false;
            foreach (var item in model.Domain)
            {
                if (item == hosts)
                {
                    issub = true;
                    break;
                }
            }
            if (!issub)
            {
                List<string> error = new List<string>();
                error.Add("域名不在授权范围内,不能适用该接口!");
                // Callers read errors.Count right after this returns, so the refusal path must
                // assign a list before returning null.
                errors = error;
                return null;
            }
            string _pass = "YOUR_ENGINE_3DES_KEY";
            // The decrypted text is placed between the namespace braces below, so it must consist
            // of valid namespace members.
            _code = XY.Decrypt3DES(model.Code, _pass);
            StringBuilder st = new StringBuilder();
            st.AppendLine("/** " + XY.NowTime + " **/");
            st.AppendLine("using System;");
            st.AppendLine("using System.Runtime.InteropServices;");
            st.AppendLine("using System.Runtime.CompilerServices;");
            st.AppendLine("using System.Runtime.ConstrainedExecution;");
            st.AppendLine("using System.Reflection;");
            st.AppendLine("using com.ixvavia.common;");
            st.AppendLine("using com.ixvavia.model;");
            st.AppendLine("using System.Web;");
            st.AppendLine("[assembly: ComVisible(false)]");
            st.AppendLine("[assembly: RuntimeCompatibility(WrapNonExceptionThrows = true)]");
            // Random.Next excludes its upper bound, so the revision runs from 1000 to 6665. Each
            // call compiles a fresh assembly with its own version.
            st.AppendLine("[assembly: AssemblyVersion(\"3.0.1." + new Random().Next(1000, 6666) + "\")]");
            st.AppendLine("namespace com.ixvavia.games");
            st.AppendLine("{");
            st.AppendLine(_code);
            st.AppendLine("}");
            // Compile assigns errors; a non-empty list makes the engine wrappers return the error
            // text instead of evaluating.
            var ass = new CodeDom().Compile(mydll, st.ToString(), addTemp, out errors);
            return ass;
        }
    }
}
