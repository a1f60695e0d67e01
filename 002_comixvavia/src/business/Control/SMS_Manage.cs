using com.ixvavia.DB.Interface;
using com.ixvavia.database.SMS;
using com.ixvavia.business.View.Account;
namespace com.ixvavia.business.Control
{
	public class SMS_Manage
	{
		public string PostValtate(string p, string p_2)
		{
			object obj = XY.Cache.Get(XY.MD5(p));
			if (obj == null)
			{
				return "验证码过期或手机号码与验证号码不一致";
			}
			if (Account.LoginUser == null)
			{
				return "登录信息已丢失,请刷新后重试!";
			}
			if ((p_2 ?? "") != obj.ToString())
			{
				return "验证码不正确";
			}
			Houser houser = new Houser();
			bool flag = houser.Band(Account.LoginUser.ID, p);
			if (flag)
			{
				XY.Cache.Delete(XY.MD5(p));
				return "200";
			}
			return "绑定失败,刷新后尝试";
		}
		public string PostValtate2(string p, string code)
		{
			object obj = XY.Cache.Get(XY.MD5(p));
			if (obj == null)
			{
				return "验证码过期或手机号码与验证号码不一致";
			}
			if (Account.LoginUser == null)
			{
				return "登录信息已丢失,请刷新后重试!";
			}
			if ((code ?? "") != obj.ToString())
			{
				return "验证码不正确";
			}
			XY.Cache.Delete(XY.MD5(p));
			return "200";
		}
		public string PostValtate20(string p, string p_2)
		{
			object obj = XY.Cache.Get(XY.MD5(p));
			if (obj == null)
			{
				return "验证码过期或手机号码与验证号码不一致";
			}
			if (Account.LoginUser == null)
			{
				return "登录信息已丢失,请刷新后重试!";
			}
			if ((p_2 ?? "") != obj.ToString())
			{
				return "验证码不正确";
			}
			Houser houser = new Houser();
			bool flag = houser.Band(Account.LoginUser.ID, p);
			if (flag)
			{
				XY.Cache.Delete(XY.MD5(p));
				return "200";
			}
			return "绑定失败,刷新后尝试";
		}
	}
}
