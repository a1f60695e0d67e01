using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.CSharp;

namespace com.ixvavia.common
{
    /// <summary>
    /// 运行时编译 C# 源码 (CodeDom's CSharpCodeProvider)
    /// </summary>
    public class CodeDom
    {
        /// <param name="references">referenced assemblies (names or paths)</param>
        /// <param name="code">C# source</param>
        /// <param name="tempDir">folder for the compiler's temporary files</param>
        /// <param name="errors">the compiler's errors; empty when it compiled</param>
        /// <returns>the compiled assembly, null on errors</returns>
        public Assembly Compile(string[] references, string code, string tempDir, out List<string> errors)
        {
            errors = new List<string>();
            Directory.CreateDirectory(tempDir);
            var parameters = new CompilerParameters(references)
            {
                GenerateExecutable = false,
                GenerateInMemory = true,
                TempFiles = new TempFileCollection(tempDir, false)
            };
            using (var provider = new CSharpCodeProvider())
            {
                CompilerResults results = provider.CompileAssemblyFromSource(parameters, code);
                foreach (CompilerError e in results.Errors)
                {
                    if (!e.IsWarning) errors.Add(e.ToString());
                }
                return errors.Count > 0 ? null : results.CompiledAssembly;
            }
        }
    }
}
