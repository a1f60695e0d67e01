using System.Collections.Generic;
using com.ixvavia;
using com.ixvavia.common;
using com.ixvavia.common.Enums;
using com.ixvavia.games;
using com.ixvavia.model;
using Xunit;

namespace BackEnd.Tests
{
    // The game interface engine (006): the run-time compiler and evaluator it hands the .eng code to,
    // and the signed request it builds for a game server.
    public class GameEngineTests
    {
        const string Source = @"using com.ixvavia.common; using com.ixvavia.model;
namespace com.ixvavia.games {
public class Sample : CodeInterface {
    public string OnPlay(xy_users u, xy_games g, cynelios s, xy_ports p) { return ""play "" + u.Account + "" "" + s.ServerNumber; }
    public string OnPay(xy_users u, xy_games g, cynelios s, xy_ports p, xy_order o) { return ""pay "" + o.OrderId; }
    public string User(xy_users u, xy_games g, cynelios s, xy_ports p) { return ""user""; }
    public string Card(xy_users u, xy_games g, cynelios s, xy_ports p) { return ""card""; }
} }";

        static string[] References()
        {
            return new[] { "System.dll", "System.Web.dll", typeof(xy_users).Assembly.Location, typeof(CodeInterface).Assembly.Location, typeof(com.ixvavia.DB.Interface.IModelContext).Assembly.Location };
        }

        [Fact]
        public void CompiledEngineCodeAnswersEachCommandWithItsMember()
        {
            List<string> errors;
            var ass = new CodeDom().Compile(References(), Source, System.IO.Path.GetTempPath(), out errors);
            Assert.Empty(errors);
            var user = new xy_users { Account = "test_user" };
            var server = new cynelios { ServerNumber = "7" };
            var order = new xy_order { OrderId = "XY1" };
            var evaluator = new CodeEvaluator();
            Assert.Equal("play test_user 7", evaluator.Evaluate(ass, AssemblyCommand.OnPlay, user, new xy_games(), server, new xy_ports(), order));
            Assert.Equal("pay XY1", evaluator.Evaluate(ass, AssemblyCommand.GoPay, user, new xy_games(), server, new xy_ports(), order));
            Assert.Equal("user", evaluator.Evaluate(ass, AssemblyCommand.Create, user, new xy_games(), server, new xy_ports(), order));
            Assert.Equal("card", evaluator.Evaluate(ass, AssemblyCommand.GetCard, user, new xy_games(), server, new xy_ports(), order));
        }

        [Fact]
        public void CodeThatDoesNotCompileGivesTheCompilerErrorsAndNoAssembly()
        {
            List<string> errors;
            var ass = new CodeDom().Compile(References(), Source.Replace("return \"user\";", "return 1;"), System.IO.Path.GetTempPath(), out errors);
            Assert.Null(ass);
            Assert.NotEmpty(errors);
        }

        [Fact]
        public void GatewayPostsAGameFormSignedWithTheMd5OfIdsKeyAndTime()
        {
            var r = new External().Gateway("http://game.example/login", "1", "2", "3", "4", "secret", "", 0, PostType.Post, RequestType.Game);
            var time = System.Text.RegularExpressions.Regex.Match(r.Html, "name='Time' value='(\\d+)'").Groups[1].Value;
            Assert.Contains("action='http://game.example/login' method='post'", r.Html);
            Assert.Contains("name='Sign' value='" + XY.MD5("1&2&3&4&secret_" + time) + "'", r.Html);
            Assert.Equal(0, r.Code);
            Assert.Equal("", r.Error);
        }

        [Fact]
        public void GatewayPostsTheSignedFieldsAsTheBodyOfAMoneyRequest()
        {
            var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            free.Start();
            int port = ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            var game = new System.Net.HttpListener();
            game.Prefixes.Add("http://127.0.0.1:" + port + "/");
            game.Start();
            string body = null;
            var answer = System.Threading.Tasks.Task.Run(() =>
            {
                var c = game.GetContext();
                using (var sr = new System.IO.StreamReader(c.Request.InputStream)) body = sr.ReadToEnd();
                var reply = System.Text.Encoding.UTF8.GetBytes("1");
                c.Response.OutputStream.Write(reply, 0, reply.Length);
                c.Response.Close();
            });
            var r = new External().Gateway("http://127.0.0.1:" + port + "/pay", "1", "2", "3", "4", "secret", "XY1", 10, PostType.Post, RequestType.Money);
            answer.Wait(5000);
            game.Stop();
            Assert.Equal(1, r.Code);
            Assert.Contains("orderId=XY1&", body);
            Assert.Contains("payMoney=10&", body);
            Assert.Contains("Sign=", body);
        }
    }
}
