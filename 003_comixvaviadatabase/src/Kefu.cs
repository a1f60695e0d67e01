/*
 * Stores and reads appeal records of type xy_appeal by passing SQL text to data methods inherited
 * from General: one insert, one single-row lookup by id, and two paged lists whose total row count
 * returns through an out parameter.
 */
using System.Collections.Generic;
using System.Linq;
using com.ixvavia.model;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    public class Kefu : General
    {
        /// <summary>
        /// 添加新申诉
        /// </summary>
        /// <param name="app"></param>
        public void Append(xy_appeal app)
        {
            base.Add(app);
        }

        /// <summary>
        /// 获得一个申诉
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public xy_appeal GetAppeal(int id)
        {
            IList<xy_appeal> q = base.GetDatas<xy_appeal>("select top 1 * from xy_appeal where id=" + id);
            // Returns null rather than throwing when no row matches the id.
            if (q.Count > 0)
                return q[0];
            return null;
        }

        /// <summary>
        /// 获得玩家的所有申诉
        /// </summary>
        /// <param name="uid"></param>
        /// <returns></returns>
        public IList<xy_appeal> GetAppealByUid(int uid,int pagesize, int pageIndex, out int count)
        {
            // The uid filter is passed with its own leading where keyword.
            return base.GetDatas<xy_appeal>("xy_appeal", pagesize, pageIndex, " where [uid]=" + uid+"  ",out count);
        }

        /// <summary>
        /// 获得申诉列表
        /// </summary>
        /// <param name="pageindex"></param>
        /// <param name="pagesize"></param>
        /// <param name="wheres"></param>
        /// <returns></returns>
        public IList<xy_appeal> GetAppeal(int pageindex,int pagesize,string wheres,out int count)
        {
            // This overload takes pageindex before pagesize but passes pagesize first to the base
            // call; wheres goes through unchanged.
            return base.GetDatas<xy_appeal>("xy_appeal", pagesize, pageindex, wheres, out count);
        }
    }
}
