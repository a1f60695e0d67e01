using System;
using com.ixvavia.DB.Interface;

namespace com.ixvavia.model
{
    /// <summary>
    /// 充值方式记录 (only named as the parameter of 002 Control/Recharge.AppendMoneyRedire; no
    /// member is used and no table holds it)
    /// </summary>
    [Serializable]
    public class xy_recharge_moneyway : IModelContext
    {
    }
}
