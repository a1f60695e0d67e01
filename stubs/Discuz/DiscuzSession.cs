// Stand-in for Discuz.Toolkit's DiscuzSession (the Discuz!NT forum REST client). The forum is not
// run here, so Register answers as a forum that refuses the sign-up: uid 0, which the caller
// (002 Control/DiscuzTool.cs) logs as a failed sync. Compiled into 002 by 002_comixvavia.csproj.
namespace Discuz.Toolkit
{
    public class DiscuzSession
    {
        private readonly string _apiKey;
        private readonly string _secret;
        private readonly string _url;

        public DiscuzSession(string apiKey, string secret, string url)
        {
            _apiKey = apiKey;
            _secret = secret;
            _url = url;
        }

        /// <summary>Registers a forum user; returns the new uid, or 0 when the forum refuses.</summary>
        public int Register(string userName, string password, string email, bool passwordIsMd5)
        {
            return 0;
        }
    }
}
