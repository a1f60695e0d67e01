// Stand-in for the DS.Web.UCenter .NET client (UCenter single sign-on service). The portal only
// creates a client (002 Control/UCenterTool.cs) and answers every call itself; no UCenter server is
// reached. Compiled into 002 (com.ixvavia) by 002_comixvavia.csproj.
namespace DS.Web.UCenter.Client
{
    /// <summary>UCenter client contract (no member is called by the portal).</summary>
    public interface IUcClient
    {
    }

    /// <summary>UCenter client; holds no connection.</summary>
    public class UcClient : IUcClient
    {
    }
}
