using System;
namespace com.ixvavia.model
{
    /// <summary>
    /// 银行账户查询结果: the rows of xy_useraccount that a status query returns
    /// </summary>
    [Serializable]
    public class sp_InterfaceManager : xy_useraccount
    {
    }
}
