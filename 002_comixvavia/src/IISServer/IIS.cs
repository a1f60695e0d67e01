using System;
using System.DirectoryServices;
using com.ixvavia.business;

namespace IISServer
{
    /// <summary>
    /// IIS 的摘要说明。
    /// </summary>
    public class IIS
    {
        public enum CommandType 
        {
            Start,
            Stop,
            Recycle
        }
        //公开方法
        public string Manage(string name,CommandType ct)
        {
            // Each case passes a literal method name to command; any other value, such as an int
            // cast to CommandType, falls through to the empty-string return.
            switch (ct)            {
                case CommandType.Start:
                    return command(name, "Start");
                case CommandType.Stop:
                    return command(name, "Stop");
                case CommandType.Recycle:
                    return command(name, "Recycle");
            }
            return "";
        }
        /// <summary>
        /// Returns "OK" only when every step completes; otherwise it returns the exception's
        /// message, so callers must compare with "OK" to tell success from failure.
        /// </summary>
        private string command(string name, string type)
        {
            try
            {
                string appName = name;
                string cmdName = type;

                DirectoryEntry de = new DirectoryEntry("IIS://localhost/W3SVC/AppPools");

                // The markers IIS:1 to IIS:5 are written through Log.Error after each step, so the
                // last one logged shows how far a failing call got.
                Log.Error("IIS:1");

                DirectoryEntry myApp = de.Children.Find(appName, "IIsApplicationPool");
                Log.Error("IIS:2");

                myApp.Invoke(cmdName, null);
                Log.Error("IIS:3");

                de.CommitChanges();
                Log.Error("IIS:4");

                de.Close();
                Log.Error("IIS:5");

                return "OK";
            }
            catch (Exception e)
            {
                Log.Error("IIS:" + e.Message);
                return e.Message;
            }
        }
    }
}
