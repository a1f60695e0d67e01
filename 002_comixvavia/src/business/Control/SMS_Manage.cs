/*
 * Checks SMS codes kept in XY.Cache under the MD5 of the phone number against what the logged-in
 * user entered. A match removes the cached code so it works only once, and the bind variants also
 * attach the phone to the user through Houser.Band. Each method returns "200" on success or a
 * message string otherwise.
 */
using com.ixvavia.DB.Interface;
using com.ixvavia.database.SMS;
using com.ixvavia.business.View.Account;
namespace com.ixvavia.business.Control
{
	public class SMS_Manage
	{
		// A wrong code counts against the code sent to the phone; the fifth wrong try voids it.
		private static string WrongCode(string p)
		{
			string key = XY.MD5(p) + "_tries";
			// With a count of 4 already stored, this try makes 5 and clears both entries. Below
			// that, the new count is stored and expires 20 minutes later.
			int tries = XY.ToInt(XY.Cache.Get(key), 0) + 1;
			if (tries >= 5)
			{
				XY.Cache.Delete(XY.MD5(p));
				XY.Cache.Delete(key);
			}
			else
			{
				XY.Cache.Add(key, tries, new System.TimeSpan(0, 20, 0));
			}
			return "验证码不正确";
		}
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
			// A null entry compares as the empty string, so it counts as a wrong try.
			if ((p_2 ?? "") != obj.ToString())
			{
				return WrongCode(p);
			}
			Houser houser = new Houser();
			// If binding fails the cached code is kept, so the same code can be tried again.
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
				return WrongCode(p);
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
				return WrongCode(p);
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
