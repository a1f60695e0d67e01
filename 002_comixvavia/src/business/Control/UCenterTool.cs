/*
 * Returns fixed status strings without using its arguments: Login yields "-155", while Reg and
 * Updata yield "200".
 */
using DS.Web.UCenter.Client;

namespace com.ixvavia.business.Control
{
    class UCenterTool
    {
        private IUcClient client = new UcClient();

       public string Login(string account, string password,string isuid)
        {
            return "-155";
        }

        public string Reg(string account, string password,string email)
        {
            return "200";
        }

        public string  Updata(string account,string oldpws,string newpw,string email)
        { 
            return "200";
        }
    }
}
