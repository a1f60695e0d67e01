using System;

namespace com.ixvavia.common
{
    /// <summary>
    /// 版本标记: marks a class with the version it belongs to and, optionally, when it was made.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public class XYAttribute : Attribute
    {
        public XYAttribute(string version)
        {
            Version = version;
        }

        public string Version { get; private set; }

        public string CreateTime { get; set; }
    }
}
