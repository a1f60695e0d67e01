using System.Collections.Generic;

namespace com.ixvavia.modulecontrol
{
    /// <summary>
    /// 每个IP在统计时段内的访问次数（DataEngine 存于 Application["myip"]，超时后整体重置）
    /// </summary>
    public class CartIp
    {
        private readonly Dictionary<string, int> counts = new Dictionary<string, int>();

        public void Insert(string ip)
        {
            lock (counts)
            {
                int n;
                counts.TryGetValue(ip, out n);
                counts[ip] = n + 1;
            }
        }

        public int GetCount(string ip)
        {
            lock (counts)
            {
                int n;
                counts.TryGetValue(ip, out n);
                return n;
            }
        }
    }
}
