// Stands in for the game "Hall" sign-in service (Hall.Interface.IPassport) behind PassportSrvUrl.
using System;
using Hall.Interface;

namespace HallServer
{
    public class Passport : MarshalByRefObject, IPassport
    {
        public override object InitializeLifetimeService() { return null; }

        // Compares the MD5 the caller sends with the stored one: 0 signed in, -1 unknown account, -3 wrong password.
        public int UserMd5Logon(string account, string md5Pwd, string ip)
        {
            lock (Accounts.Lock)
            {
                Account a;
                if (account == null || !Accounts.ByName.TryGetValue(account, out a)) return -1;
                return string.Equals(a.Password, md5Pwd, StringComparison.OrdinalIgnoreCase) ? 0 : -3;
            }
        }
    }
}
