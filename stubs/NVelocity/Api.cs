// Stand-in for the NVelocity template engine (no registry serves it), written from the callers
// (008/009/011 TemplateRender.cs): the engine, template, context, property and exception types they use.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using NVelocity.Context;
using NVelocity.Runtime;

namespace Commons.Collections
{
    /// <summary>Engine settings; AddProperty on a key already set adds a further value.</summary>
    public class ExtendedProperties
    {
        readonly Dictionary<string, List<object>> props = new Dictionary<string, List<object>>();

        public void AddProperty(string key, object value)
        {
            if (!props.TryGetValue(key, out var list)) props[key] = list = new List<object>();
            list.Add(value);
        }

        internal List<string> GetStrings(string key)
        {
            var r = new List<string>();
            if (props.TryGetValue(key, out var list))
                foreach (var v in list)
                    foreach (var s in (v as string ?? v?.ToString() ?? "").Split(','))
                        if (s.Trim().Length > 0) r.Add(s.Trim());
            return r;
        }
    }
}

namespace NVelocity.Runtime
{
    public static class RuntimeConstants
    {
        public const string RESOURCE_LOADER = "resource.loader";
        public const string FILE_RESOURCE_LOADER_PATH = "file.resource.loader.path";
        public const string INPUT_ENCODING = "input.encoding";
        public const string OUTPUT_ENCODING = "output.encoding";
    }
}

namespace NVelocity.Exception
{
    public class VelocityException : System.Exception
    {
        public VelocityException(string message) : base(message) { }
        public VelocityException(string message, System.Exception inner) : base(message, inner) { }
    }

    public class ParseErrorException : VelocityException
    {
        public ParseErrorException(string message) : base(message) { }
    }

    public class ResourceNotFoundException : VelocityException
    {
        public ResourceNotFoundException(string message) : base(message) { }
    }

    public class MethodInvocationException : VelocityException
    {
        public MethodInvocationException(string message, System.Exception inner) : base(message, inner) { }
    }
}

namespace NVelocity.Context
{
    public interface IContext
    {
        object Put(string key, object value);
        object Get(string key);
        bool ContainsKey(object key);
        object Remove(object key);
    }
}

namespace NVelocity
{
    public class VelocityContext : IContext
    {
        readonly Hashtable map = new Hashtable();

        public object Put(string key, object value)
        {
            var old = map[key];
            map[key] = value;
            return old;
        }

        public object Get(string key) => map[key];
        public bool ContainsKey(object key) => map.ContainsKey(key);

        public object Remove(object key)
        {
            var old = map[key];
            map.Remove(key);
            return old;
        }
    }

    public class Template
    {
        internal string Name;
        internal List<Node> Nodes;
        internal ResourceLoader Loader;

        public string Encoding { get; set; }

        public void Merge(IContext context, TextWriter writer)
        {
            new Renderer(Loader, context, writer).Render(Nodes, 0);
            writer.Flush();
        }
    }
}

namespace NVelocity.App
{
    public class VelocityEngine
    {
        ResourceLoader loader = new ResourceLoader(new List<string> { "." }, "ISO-8859-1");

        public void Init(Commons.Collections.ExtendedProperties p)
        {
            var paths = p.GetStrings(RuntimeConstants.FILE_RESOURCE_LOADER_PATH);
            var enc = p.GetStrings(RuntimeConstants.INPUT_ENCODING);
            loader = new ResourceLoader(paths.Count > 0 ? paths : new List<string> { "." }, enc.Count > 0 ? enc[0] : "ISO-8859-1");
        }

        public Template GetTemplate(string name)
        {
            return new Template { Name = name, Nodes = loader.Parse(name), Loader = loader, Encoding = loader.Encoding };
        }
    }
}
