namespace com.ixvavia.common
{
    /// <summary>
    /// 枚举管理: put into the admin templates as $EnumManage; the code asks nothing more of it.
    /// </summary>
    public class EnumManage
    {
    }
}
