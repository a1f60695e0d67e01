namespace com.ixvavia.DB.Interface {
    /// <summary>
    /// 模型对象的基础类型
    /// </summary>
    public class IModelContext : ContextMaster {

    }
}
