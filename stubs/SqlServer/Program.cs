// Stands in for SQL Server, the portal's database host (005 MsSqlServer.cs over System.Data.SqlClient).
// A TDS 7.4 listener on 127.0.0.1: PRELOGIN (no encryption), LOGIN7, SQL batches, Transaction Manager
// requests (TransactionScope's begin/commit/rollback) and ATTENTION. The T-SQL is rewritten to SQLite
// (Dialect.cs) and run on a SQLite file (Engine.cs); results go back as COLMETADATA/ROW/DONE tokens.
// Usage: dotnet SqlServer.dll --port 1433 --db run/portal.db [--init schema.sql] [--init data.sql]
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStub
{
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 1433;
            string db = "portal.db";
            var inits = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--db": db = args[i + 1]; break;
                    case "--init": inits.Add(args[i + 1]); break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
                }
            }
            bool fresh = !File.Exists(db);
            var dir = Path.GetDirectoryName(Path.GetFullPath(db));
            Directory.CreateDirectory(dir);
            var engine = new Engine(db);
            if (fresh)
            {
                try
                {
                    engine.Raw("BEGIN");
                    foreach (var f in inits) engine.RunScript(File.ReadAllText(f));
                    engine.Raw("COMMIT");
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("init failed: " + e.Message);
                    try { engine.Raw("ROLLBACK"); } catch { }
                    engine.Close();
                    File.Delete(db);
                    return 1;
                }
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("ready");
            Console.Out.Flush();
            while (true)
            {
                var client = listener.AcceptTcpClient();
                var t = new Thread(() => new Session(client, engine).Run()) { IsBackground = true };
                t.Start();
            }
        }
    }

    /// <summary>One client connection.</summary>
    sealed class Session
    {
        const string Database = "backend";
        readonly TcpClient _client;
        readonly NetworkStream _s;
        readonly Engine _engine;
        int _packetSize = 4096;
        bool _inTran;
        long _tranId;
        static long _nextTran;

        public Session(TcpClient c, Engine e) { _client = c; _s = c.GetStream(); _engine = e; c.NoDelay = true; }

        public void Run()
        {
            try
            {
                while (true)
                {
                    var (type, data) = ReadMessage();
                    if (type < 0) break;
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: Login(data); break;
                        case 0x01: Batch(data); break;
                        case 0x0E: TransactionManager(data); break;
                        case 0x06: Send(w => Done(w, 0x0020, 0, 0)); break;
                        default: Send(w => { Error(w, "Unsupported TDS packet type " + type, 50000); Done(w, 0x0002, 0, 0); }); break;
                    }
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.Error.WriteLine("session: " + e); }
            finally
            {
                if (_inTran) { try { _engine.Raw("ROLLBACK"); } catch { } _inTran = false; _engine.Gate.Release(); }
                _client.Close();
            }
        }

        (int, byte[]) ReadMessage()
        {
            var ms = new MemoryStream();
            var head = new byte[8];
            int type;
            while (true)
            {
                if (!ReadFull(head, 8)) return (-1, null);
                type = head[0];
                int len = (head[2] << 8) | head[3];
                var body = new byte[len - 8];
                if (!ReadFull(body, body.Length)) return (-1, null);
                ms.Write(body, 0, body.Length);
                if ((head[1] & 0x01) != 0) break;
            }
            return (type, ms.ToArray());
        }

        bool ReadFull(byte[] b, int n)
        {
            int off = 0;
            while (off < n)
            {
                int r = _s.Read(b, off, n - off);
                if (r <= 0) return false;
                off += r;
            }
            return true;
        }

        /// <summary>Sends a tabular-result message, split into packets of the negotiated size.</summary>
        void Send(Action<BinaryWriter> body, byte type = 0x04)
        {
            var ms = new MemoryStream();
            using (var w = new BinaryWriter(ms, Encoding.Unicode, true)) body(w);
            var data = ms.ToArray();
            int max = _packetSize - 8, off = 0;
            byte id = 1;
            do
            {
                int n = Math.Min(max, data.Length - off);
                bool last = off + n >= data.Length;
                var pkt = new byte[n + 8];
                pkt[0] = type; pkt[1] = (byte)(last ? 1 : 0);
                pkt[2] = (byte)((n + 8) >> 8); pkt[3] = (byte)(n + 8);
                pkt[6] = id++;
                Buffer.BlockCopy(data, off, pkt, 8, n);
                _s.Write(pkt, 0, pkt.Length);
                off += n;
            } while (off < data.Length);
            _s.Flush();
        }

        void PreLogin()
        {
            // options: VERSION, ENCRYPTION (2 = not supported), INSTOPT, THREADID, MARS; then terminator
            var opts = new (byte tok, byte[] data)[]
            {
                (0, new byte[] { 11, 0, 0x08, 0x34, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 })
            };
            Send(w =>
            {
                int off = opts.Length * 5 + 1;
                foreach (var o in opts) { w.Write(o.tok); WriteBE(w, (ushort)off); WriteBE(w, (ushort)o.data.Length); off += o.data.Length; }
                w.Write((byte)0xFF);
                foreach (var o in opts) w.Write(o.data);
            });
        }

        static void WriteBE(BinaryWriter w, ushort v) { w.Write((byte)(v >> 8)); w.Write((byte)v); }

        void Login(byte[] d)
        {
            int size = BitConverter.ToInt32(d, 8);
            if (size >= 512 && size <= 32767) _packetSize = size;
            int ibDb = BitConverter.ToUInt16(d, 68), cchDb = BitConverter.ToUInt16(d, 70);
            string db = cchDb > 0 ? Encoding.Unicode.GetString(d, ibDb, cchDb * 2) : Database;
            Send(w =>
            {
                EnvChange(w, 1, db, "master");
                Info(w, 5701, "Changed database context to '" + db + "'.");
                // SQL collation: Chinese_PRC_CI_AS (LCID 0x0804)
                w.Write((byte)0xE3); w.Write((ushort)8); w.Write((byte)7); w.Write((byte)5); w.Write(new byte[] { 0x04, 0x08, 0xD0, 0x00, 0x00 }); w.Write((byte)0);
                EnvChange(w, 2, "us_english", "");
                // LOGINACK: SQL_TSQL, TDS 7.4, "Microsoft SQL Server", 11.0.2100
                const string prog = "Microsoft SQL Server";
                w.Write((byte)0xAD); w.Write((ushort)(1 + 4 + 1 + prog.Length * 2 + 4));
                w.Write((byte)1); w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
                BVarChar(w, prog);
                w.Write(new byte[] { 11, 0, 0x08, 0x34 });
                EnvChange(w, 4, _packetSize.ToString(), "4096");
                Done(w, 0, 0, 0);
            });
        }

        static void BVarChar(BinaryWriter w, string s) { w.Write((byte)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }
        static void UsVarChar(BinaryWriter w, string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        static void EnvChange(BinaryWriter w, byte type, string nv, string ov)
        {
            w.Write((byte)0xE3); w.Write((ushort)(3 + 2 * (nv.Length + ov.Length)));
            w.Write(type); BVarChar(w, nv); BVarChar(w, ov);
        }

        static void Info(BinaryWriter w, int number, string msg) => Message(w, 0xAB, number, 0, msg);
        static void Error(BinaryWriter w, string msg, int number) => Message(w, 0xAA, number, 16, msg);

        static void Message(BinaryWriter w, byte token, int number, byte cls, string msg)
        {
            if (msg.Length > 4000) msg = msg.Substring(0, 4000);
            const string server = "127.0.0.1";
            w.Write(token);
            w.Write((ushort)(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + server.Length * 2 + 1 + 4));
            w.Write(number); w.Write((byte)1); w.Write(cls);
            UsVarChar(w, msg); BVarChar(w, server); w.Write((byte)0); w.Write(1);
        }

        static void Done(BinaryWriter w, ushort status, ushort cmd, long count)
        {
            w.Write((byte)0xFD); w.Write(status); w.Write(cmd); w.Write(count);
        }

        static int SkipHeaders(byte[] d) => d.Length >= 4 ? BitConverter.ToInt32(d, 0) : 0;

        void Batch(byte[] d)
        {
            int off = SkipHeaders(d);
            string sql = Encoding.Unicode.GetString(d, off, d.Length - off);
            List<Outcome> outs;
            SqlError err = null;
            bool gate = !_inTran;
            if (gate && !_engine.Gate.Wait(TimeSpan.FromSeconds(30)))
            {
                Send(w => { Error(w, "Lock request time out period exceeded.", 1222); Done(w, 0x0002, 0, 0); });
                return;
            }
            try { outs = _engine.Execute(sql); }
            catch (SqlError e) { err = e; outs = e.Done ?? new List<Outcome>(); }
            finally { if (gate) _engine.Gate.Release(); }
            Send(w =>
            {
                for (int i = 0; i < outs.Count; i++)
                {
                    var o = outs[i];
                    bool last = i == outs.Count - 1 && err == null;
                    ushort more = (ushort)(last ? 0 : 1);
                    if (o.Cols != null) Tds.Result(w, o);
                    if (o.Count >= 0) Done(w, (ushort)(0x10 | more), o.Cmd, o.Count);
                    else Done(w, more, o.Cmd, 0);
                }
                if (outs.Count == 0 && err == null) Done(w, 0, 0, 0);
                if (err != null)
                {
                    Error(w, err.Message, err.Number);
                    Done(w, 0x0002, 0, 0);
                }
            });
        }

        void TransactionManager(byte[] d)
        {
            int off = SkipHeaders(d);
            int req = BitConverter.ToUInt16(d, off);
            switch (req)
            {
                case 5: // TM_BEGIN_XACT
                    if (!_inTran)
                    {
                        if (!_engine.Gate.Wait(TimeSpan.FromSeconds(60)))
                        {
                            Send(w => { Error(w, "Lock request time out period exceeded.", 1222); Done(w, 0x0002, 0, 0); });
                            return;
                        }
                        _engine.Raw("BEGIN");
                        _inTran = true;
                        _tranId = Interlocked.Increment(ref _nextTran);
                    }
                    Send(w => { TranEnv(w, 8, _tranId, 0); Done(w, 0, 0, 0); });
                    break;
                case 7: // TM_COMMIT_XACT
                case 8: // TM_ROLLBACK_XACT
                    long id = _tranId;
                    string err = null;
                    if (_inTran)
                    {
                        try { _engine.Raw(req == 7 ? "COMMIT" : "ROLLBACK"); }
                        catch (Exception e) { if (req == 7) err = e.Message; }
                        _inTran = false;
                        _engine.Gate.Release();
                    }
                    Send(w =>
                    {
                        if (err != null) { Error(w, err, 3902); Done(w, 0x0002, 0, 0); return; }
                        TranEnv(w, (byte)(req == 7 ? 9 : 10), 0, id);
                        Done(w, 0, 0, 0);
                    });
                    break;
                default:
                    Send(w => { Error(w, "Transaction manager request " + req + " is not supported.", 50000); Done(w, 0x0002, 0, 0); });
                    break;
            }
        }

        /// <summary>ENVCHANGE begin (8) / commit (9) / rollback (10) transaction with 8-byte descriptors.</summary>
        static void TranEnv(BinaryWriter w, byte type, long nv, long ov)
        {
            int len = 1 + 1 + (nv != 0 ? 8 : 0) + 1 + (ov != 0 ? 8 : 0);
            w.Write((byte)0xE3); w.Write((ushort)len); w.Write(type);
            if (nv != 0) { w.Write((byte)8); w.Write(nv); } else w.Write((byte)0);
            if (ov != 0) { w.Write((byte)8); w.Write(ov); } else w.Write((byte)0);
        }
    }
}
