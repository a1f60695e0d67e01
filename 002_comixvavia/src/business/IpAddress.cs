using System.IO;
using System.Net;
using System.Web;

namespace com.ixvavia.business
{
    /// <summary>
    /// IP 归属地: looks an IPv4 address up in a text file of ranges, one a line
    /// "start-ip,end-ip,country,area" (the file given, or /config/ipdata.txt when "").
    /// </summary>
    public class IpAddress
    {
        private readonly string _dataPath;

        public IpAddress(string dataPath)
        {
            _dataPath = dataPath == "" && HttpContext.Current != null ? HttpContext.Current.Server.MapPath("/config/ipdata.txt") : dataPath;
        }

        public class IPLocation
        {
            public string country { get; internal set; }
            public string area { get; internal set; }
        }

        private static long ToNumber(string ip)
        {
            IPAddress a;
            if (!IPAddress.TryParse((ip ?? "").Trim(), out a)) return -1;
            byte[] b = a.GetAddressBytes();
            return b.Length == 4 ? ((long)b[0] << 24) | ((long)b[1] << 16) | ((long)b[2] << 8) | b[3] : -1;
        }

        /// <summary>The range holding ip; country "未知地区" when none does.</summary>
        public IPLocation GetIPLocation(string ip)
        {
            long n = ToNumber(ip);
            if (n >= 0 && File.Exists(_dataPath))
            {
                foreach (string line in File.ReadLines(_dataPath))
                {
                    string[] f = line.Split(',');
                    if (f.Length >= 4 && ToNumber(f[0]) <= n && n <= ToNumber(f[1]))
                    {
                        return new IPLocation { country = f[2], area = f[3] };
                    }
                }
            }
            return new IPLocation { country = "未知地区", area = "" };
        }
    }
}
