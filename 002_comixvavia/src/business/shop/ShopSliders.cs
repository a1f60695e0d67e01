/*
 * Manages shop slider images and the shop logo record through ShopSlider, plus one shared static
 * ShopSlider used for config writes. Append and AppendLogo build a record from posted form fields
 * and return "200" when the insert yields a positive id, or a localized message otherwise. Delete
 * removes a slide by the posted evid.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using com.ixvavia.model;
using com.ixvavia.database;
using com.ixvavia.common.Enums;
namespace com.ixvavia.business.shop
{
	public class ShopSliders
	{
		private ShopSlider _slider = new ShopSlider();
		/// <summary>
		/// Shared by all callers of Setting. It is created on first use and dropped after a
		/// successful SetConfig, so the next call starts with a new instance.
		/// </summary>
		private static ShopSlider config = null;
		public static void Setting(string key, string value)
		{
			if (config == null)
			{
				config = new ShopSlider();
			}
			bool flag = config.SetConfig(key, value);
			if (flag)
			{
				config = null;
			}
		}
		public xy_configuration GetLogo()
		{
			return this._slider.GetLogo();
		}
		public string AppendLogo(NameValueCollection form)
		{
			// Clears the whole cache before the insert, not only the logo entries.
			XY.Cache.Clear();
			xy_configuration xy_configuration = new xy_configuration();
			xy_configuration.Key = form["shopLogo"];
			xy_configuration.Value = form["sys_site_logo4"];
			xy_configuration.isdelete = false;
			long num = this._slider.Add(xy_configuration);
			if (num > 0L)
			{
				return "200";
			}
			return Lng.Lang("MSG-0085");
		}
		public string Append(NameValueCollection form)
		{
			XY.Cache.Clear();
			ShopSlider shopSlider = new ShopSlider();
			string text = form["shop"];
			string text2 = form["slide_img_path"];
			string text3 = form["slide_img_href"];
			string text4 = form["slide_img_alt"];
			string text5 = form["slide_img_title"];
			// Only the image path is required; href, alt and title may be empty.
			if (string.IsNullOrEmpty(text2))
			{
				return Lng.Lang("MSG-0194");
			}
			xy_slides xy_slides = new xy_slides();
			xy_slides.Page = form["shop"];
			xy_slides.Html = "";
			// Height and Width are fixed at 1, and the second and third URL and href slots are
			// left empty.
			xy_slides.Height = 1;
			xy_slides.Width = 1;
			xy_slides.Url = text2;
			xy_slides.Url2 = "";
			xy_slides.Url3 = "";
			xy_slides.Href = text3;
			xy_slides.Href2 = "";
			xy_slides.Href3 = "";
			xy_slides.Alt = text4;
			xy_slides.Title = text5;
			long num = shopSlider.Add(xy_slides);
			if (num > 0L)
			{
				return "200";
			}
			return Lng.Lang("MSG-0085");
		}
		public IList<xy_slides> GetSlides(SliderType sy)
		{
			ShopSlider shopSlider = new ShopSlider();
			return shopSlider.GetSlides(sy);
		}
		public string Delete(NameValueCollection form)
		{
			// evid is read as an int and widened to long for the delete, and a result above zero
			// counts as success.
			int attr = XY.ToInt(form["evid"]);
			Slider slider = new Slider();
			long num = slider.Delete<xy_slides>((long)attr);
			if (num > 0L)
			{
				return "200";
			}
			return Lng.Lang("MSG-0085");
		}
	}
}
