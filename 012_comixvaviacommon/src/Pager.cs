using System;

namespace com.ixvavia.common
{
    /// <summary>
    /// 分页信息 handed to templates: the row total, the rows per page and the page count.
    /// </summary>
    public class Pager
    {
        public Pager(int total, int pageSize)
        {
            Total = total;
            PageSize = pageSize;
            PageCount = pageSize > 0 ? (total + pageSize - 1) / pageSize : 0;
        }

        public int Total { get; private set; }

        public int PageSize { get; private set; }

        public int PageCount { get; private set; }
    }
}
