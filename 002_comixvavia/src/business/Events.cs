/*
 * Business-layer wrapper over the database Events class for adding, listing, fetching and deleting
 * xy_events records. Each method creates a fresh data object and forwards the call to it.
 */
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections.Generic;

namespace com.ixvavia.business
{
    /// <summary>
    /// 活动中心
    /// </summary>
    public class Events
    {
        public Events()
        { }

        /// <summary>
        /// 添加活动
        /// </summary>
        public long Add(xy_events source)
        {
            com.ixvavia.database.Events events = new com.ixvavia.database.Events();
            return events.Add(source);
        }

        public IList<xy_events> GetEvents(int pagesize, int pageindex, out int count)
        {
            com.ixvavia.database.Events events = new com.ixvavia.database.Events();
            // Both text arguments of the paged query are empty strings, and the total row count
            // comes back through the out parameter count.
            return events.GetDatas<xy_events>(string.Empty,pagesize,pageindex,"",out count);
        }

        public IList<xy_events> GetEvents(int id)
        {
            com.ixvavia.database.Events events = new com.ixvavia.database.Events();
            // The id is passed as its decimal string form, for example 42 becomes "42".
            return events.GetDatas<xy_events>(id.ToString());
        }
        /// <summary>
        /// para must parse as a long, and long.Parse throws on null, empty or non-numeric input.
        /// "200" is returned whenever neither Parse nor Delete throws.
        /// </summary>
        public string Delete(string para)
        {
            com.ixvavia.database.Events events = new com.ixvavia.database.Events();
            events.Delete<xy_events>(long.Parse(para));
            return "200";
        }
    }
}
