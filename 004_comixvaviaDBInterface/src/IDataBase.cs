using System.Data;

namespace com.ixvavia.DB.Interface {
    /// <summary>
    /// 数据访问接口
    /// </summary>
    public interface IDataBase {
        /// <summary>
        /// 添加数据
        /// </summary>
        /// <param name="addSql"></param>
        /// <returns></returns>
        long Append(string addSql);
        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="delSql"></param>
        /// <returns></returns>
        long Delete(string delSql);
        /// <summary>
        /// 更新数据
        /// </summary>
        /// <param name="updateSql"></param>
        /// <returns></returns>
        int Update(string updateSql);
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="querySql"></param>
        /// <returns></returns>
        DataTable Query(string querySql);
        /// <summary>
        /// 查询数据
        /// </summary>
        /// <param name="querySql"></param>
        /// <returns></returns>
        DataSet QueryDataSet(string querySql);
    }
}
