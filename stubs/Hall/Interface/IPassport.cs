// Stands in for Hall.Interface.IPassport, the sign-in service of the game "Hall" servers reached over
// .NET remoting (010 talveMex RemoteServer/Core). Only the member 010 calls.
namespace Hall.Interface
{
    public interface IPassport
    {
        /// <summary>0 signed in, -1 unknown account, -3 wrong password.</summary>
        int UserMd5Logon(string account, string md5Pwd, string ip);
    }
}
