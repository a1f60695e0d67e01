// Stands in for the game "Hall" account store: the accounts live in memory while the stand-in runs.
using System;
using System.Collections.Generic;

namespace HallServer
{
    class Account
    {
        public int Uid;
        public string Name, Password, Nickname, Email, Ip;
        public int Gate, Gender;
        public DateTime Created;
    }

    static class Accounts
    {
        public static readonly object Lock = new object();
        public static readonly Dictionary<string, Account> ByName = new Dictionary<string, Account>(StringComparer.OrdinalIgnoreCase);
        public static readonly Dictionary<int, Account> ByUid = new Dictionary<int, Account>();
    }
}
