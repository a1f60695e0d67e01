using com.ixvavia.DB.Interface;
using com.ixvavia.engine;

namespace com.ixvavia.database
{
    /// <summary>
    /// 数据访问基类: gives a manager class the site's database engine.
    /// </summary>
    public class BaseManager
    {
        protected readonly IDataBase _engine = EngineFactory.CreateEngine();
    }
}
