namespace com.ixvavia.business.View.Account.Agent
{
    /// <summary>代理 (agent); Control/Recharge.cs only creates one.</summary>
    public class Agent
    {
    }
}
