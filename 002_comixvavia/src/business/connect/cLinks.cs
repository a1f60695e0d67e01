using com.ixvavia.model;

namespace com.ixvavia.business.connect
{
    /// <summary>联运商户的跳转链接</summary>
    public class cLinks
    {
        public cf_uselinks GetUselinks(int mac)
        {
            return new com.ixvavia.database.connectEngine().GetUselinks(mac);
        }
    }

    /// <summary>联运跳转的目标页</summary>
    public enum CallType
    {
        WebSite, Card, Error, News, Pay, Servers, Service
    }
}
