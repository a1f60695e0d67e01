// Stands in for the game "Hall" servers (not rebuilt): serves the remoting objects UserManage and Passport
// over tcp on 127.0.0.1:<port> (first argument, 9100 when none), accounts kept in memory.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace HallServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            IDictionary props = new Hashtable();
            props["port"] = args.Length > 0 ? int.Parse(args[0]) : 9100;
            props["bindTo"] = "127.0.0.1";
            ChannelServices.RegisterChannel(new TcpChannel(props, null, null), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(UserManage), "UserManage", WellKnownObjectMode.Singleton);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(Passport), "Passport", WellKnownObjectMode.Singleton);
            Console.WriteLine("ready");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
