/*
 * Dispatches an .html/.htm request by its path. The /create and /test pages go to their tools. Any
 * other page runs the game engine with the static Config data, and the results land in the
 * per-request ConfigKey set that the page template reads.
 */
using System.Web;
using com.ixvavia.games;
using com.ixvavia;
using web.Code;

namespace web.Code
{
    public class Eng
    {

        /// <param name="content"></param>
        public Eng(HttpApplication content)
        {
            this.content = content;
            var localUrl = content.Request.Url.LocalPath;
            // The match is exact and case-sensitive, so "/Create.html" falls through to the
            // engine.
            if (localUrl == "/create.html" || localUrl == "/create.htm")
            {
                //生成接口
                new Create().OnCreate(content); 
            }
            else if (localUrl == "/test.html" || localUrl == "/test.htm")
            {
                //测试工具
                new ixlenex.Test().EngTest(content);
            }
            else {
                ConfigKey.Insert("gname", Config.game.Name);
                Run();
            }
        }

        HttpApplication content;

        /// <summary>
        /// Config.port is static, so this assignment is seen by every later request as well.
        /// </summary>
        public void Run()
        {
            //修改接口类型的版本绑定正确
            Config.port.PortEngine = "休闲游戏_1.2";
            var engine = new GameEngine();//调用游戏引擎
            var play = engine.OnPlay(Config.user, Config.game, Config.server, Config.port, Config.order);//调用游戏
            ConfigKey.Insert("play", play);
            ConfigKey.Insert("md5", XY.GAME_PAY_MD5);
            ConfigKey.Insert("sign", XY.GAME_PAY_SIGN);
            ConfigKey.Insert("action", XY.GAME_PAY_ACTION); 
        }

    }
}
