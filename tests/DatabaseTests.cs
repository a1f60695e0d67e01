using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using com.ixvavia;
using com.ixvavia.database;
using com.ixvavia.DB.Interface;
using com.ixvavia.engine;
using com.ixvavia.model;
using Xunit;

namespace BackEnd.Tests
{
    // The database layer (003 over 005) and the shared helpers (012) as the site calls them; the
    // engine is replaced by one that records the SQL it is given, so no SQL server is needed.
    public class DatabaseTests
    {
        class RecordingEngine : IDataBase
        {
            public readonly List<string> Sql = new List<string>();
            public long Append(string addSql) { Sql.Add(addSql); return 1; }
            public long Delete(string delSql) { Sql.Add(delSql); return 1; }
            public int Update(string updateSql) { Sql.Add(updateSql); return 1; }
            public DataTable Query(string querySql) { Sql.Add(querySql); return new DataTable(); }
            public DataSet QueryDataSet(string querySql) { Sql.Add(querySql); return new DataSet(); }
        }

        readonly RecordingEngine engine = new RecordingEngine();

        public DatabaseTests()
        {
            typeof(EngineFactory).GetField("_dbserver", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .SetValue(null, engine);
        }

        static xy_useraccount Account(DateTime ts)
        {
            return new xy_useraccount { ID = 4, Account = "6222'01", RealName = "张三", Ts = ts, Enable = true, UsePeople = "ICBC", Users = 7 };
        }

        [Fact]
        public void AddSendsOneInsertWithoutIdQuotingTextAndReadsTheNewId()
        {
            var ts = new DateTime(2024, 5, 6, 7, 8, 9);
            Assert.Equal(1, new General().Add(Account(ts)));
            Assert.Equal("insert into xy_useraccount ([Account],[RealName],[Ts],[Enable],[UsePeople],[Users])VALUES('6222''01','张三','"
                + ts + "',1,'ICBC',7) ; SELECT SCOPE_IDENTITY()", Assert.Single(engine.Sql));
        }

        [Fact]
        public void AddWithShieldLeavesTheNamedColumnOutAndWithoutShieldKeepsIt()
        {
            var ts = new DateTime(2024, 5, 6);
            new General().Add(Account(ts), true, "realname");
            new General().Add(Account(ts), false, "RealName");
            Assert.DoesNotContain("RealName", engine.Sql[0]);
            Assert.Contains("[Account],[Ts],[Enable]", engine.Sql[0]);
            Assert.Contains("[Account],[RealName],[Ts]", engine.Sql[1]);
        }

        [Fact]
        public void UpdateSetsEveryColumnButIdAndSkipsNullValues()
        {
            long id = new General().Update(new xy_currency { ID = 9, UserId = 3, Currency = 10.5m, LockCurrency = 0, CanCurrency = 2 });
            Assert.Equal(9, id);
            Assert.Equal("update xy_currency set  [UserId] = 3,[Currency] = 10.5,[LockCurrency] = 0,[CanCurrency] = 2 where ID = 9", engine.Sql[0]);

            new General().Update(new xy_useraccount { ID = 2, Account = null, RealName = "x", Enable = false });
            Assert.DoesNotContain("[Account]", engine.Sql[1]);
            Assert.Contains("[Enable] = 0", engine.Sql[1]);
        }

        [Fact]
        public void Md5IsUpperCaseHexOfTheUtf8Bytes()
        {
            Assert.Equal("21232F297A57A5A743894A0E4A801FC3", "admin".MD5());
            Assert.Equal("A7BAC2239FCDCB3A067903D8077C4A07", XY.MD5("中文"));
        }

        [Fact]
        public void ToIntFallsBackToItsDefault()
        {
            Assert.Equal(12, " 12".ToInt());
            Assert.Equal(0, "abc".ToInt());
            Assert.Equal(0, ((object)null).ToInt());
            Assert.Equal(10000, "".ToInt(10000));
            Assert.Equal(-1, "1.5".ToInt(-1));
            Assert.Equal(5, 5L.ToInt());
        }

        [Fact]
        public void CacheEntriesExpireAfterTheirSpanAndClearEmptiesTheCache()
        {
            XY.Cache.Add("t_short", 1, TimeSpan.FromSeconds(1));
            XY.Cache.Add("t_long", "v", TimeSpan.FromMinutes(30));
            Assert.Equal(1, XY.Cache.Get("t_short"));
            Thread.Sleep(1500);
            Assert.Null(XY.Cache.Get("t_short"));
            Assert.Equal("v", XY.Cache.Get("t_long"));
            XY.Cache.Clear();
            Assert.Null(XY.Cache.Get("t_long"));
        }

        [Fact]
        public void TripleDesTextComesBackOnlyWithTheSameKey()
        {
            string cipher = XY.Encrypt3DES("id=7&account=tester", "123");
            Assert.Equal("id=7&account=tester", XY.Decrypt3DES(cipher, "123"));
            Assert.Equal("", XY.Decrypt3DES(cipher, "111"));
        }

        [Fact]
        public void ChineseHelpersFollowGb2312AndTheIdCardCheckDigit()
        {
            Assert.Equal("ZGren1", XY.GetChineseSpell("中国ren1"));
            Assert.Equal(1, XY.IsUserCard("11010519491231002X"));
            Assert.Equal(0, XY.IsUserCard("110105194912310021"));
            Assert.Equal(0, XY.IsUserCard("110105194913310021"));
        }
    }
}
