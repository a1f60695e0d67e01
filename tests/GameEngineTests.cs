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
    }
}
