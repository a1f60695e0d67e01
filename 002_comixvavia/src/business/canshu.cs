namespace com.ixvavia.business
{
    //前台查询参数共用 (start and end time, account), as canshu2 reads them: the posted field first,
    //else the query string.
    public class canshu
    {
        private static string Param(System.Web.HttpRequest Request, string field, string query)
        {
            if (Request.Params[field] != null)
            {
                return Request.Params[field].Trim().Replace(",", "");
            }
            return XY.Q(query) == null ? "" : XY.Q(query).Replace(",", "");
        }

        public void huocan(System.Web.HttpRequest Request, out string addtime_start, out string addtime_end, out string acc)
        {
            addtime_start = Param(Request, "addtime_start", "addtime_start");
            addtime_end = Param(Request, "addtime_end", "addtime_end");
            acc = Param(Request, "account", "acc");
        }
    }
}
