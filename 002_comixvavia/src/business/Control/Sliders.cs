/*
 * Stores, lists, reorders and deletes slideshow entries. Each creation method builds an xy_slides
 * record whose Page value (index, GPstyle, vip, bbs or hezi) tags the slideshow it belongs to,
 * with Height and Width fixed at 1 and Html empty. Every write creates a fresh Slider and returns
 * 200 when the affected row count is positive, or the localized MSG-0085 text otherwise.
 * NewsAppend, Delete and Edits clear the whole XY cache so cached slide lists are rebuilt.
 */
using System.Collections.Generic;
using com.ixvavia;
using com.ixvavia.database;
using com.ixvavia.model;
using System.Collections.Specialized;

namespace com.ixvavia.business.Control
{
    public class Sliders
    {
        public string Append(NameValueCollection form)
        {
            Slider slider = new Slider();
            // Index slides take their order from the sIndex field; a value of zero or below
            // returns a validation message and nothing is stored.
            if (XY.ToInt(form["sIndex"]) <= 0)
                return "索引只能是大于0的正整数";

            xy_slides slide = new xy_slides()
            {
                Page = "index",
                Html = "",
                Height = 1,
                Width = 1,
                Url = form["slide_img_path1"],
                Href = form["slide_img_href1"],
                Alt = form["slide_img_alt"],
                Title = form["slide_img_title"],
                Href2 = form["slide_img_href2"],
                Href3 = form["slide_img_href3"],
                Url2 = form["slide_img_path2"],
                Url3 = form["slide_img_path3"],
                sIndex = XY.ToInt(form["sIndex"])
            };
            long rows = slider.Add<xy_slides>(slide);
            if (rows > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// Unlike Append, the order comes from slide_img_index and is not range-checked, so zero or
        /// negative values are stored as given.
        /// </summary>
        public string GPstyleAppend(NameValueCollection form)
        {
            Slider slider = new Slider();
            xy_slides slide = new xy_slides()
            {
                Page = "GPstyle",
                Html = "",
                Height = 1,
                Width = 1,
                Url = form["slide_img_path1"],
                Href = form["slide_img_href1"],
                Alt = form["slide_img_alt"],
                Title = form["slide_img_title"],
                Href2 = form["slide_img_href2"],
                Href3 = form["slide_img_href3"],
                Url2 = form["slide_img_path2"],
                Url3 = form["slide_img_path3"],
                sIndex = XY.ToInt(form["slide_img_index"])
            };
            long rows = slider.Add<xy_slides>(slide);
            if (rows > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }
        //VIP轮播添加
        public string vip_huandeng(NameValueCollection form)
        {
            Slider slider = new Slider();

            // No sIndex is assigned, so VIP slides keep the model's default order value.
            xy_slides slide = new xy_slides()
            {
                Page = "vip",
                Html = "",
                Height = 1,
                Width = 1,
                Url = form["slide_img_path1"],
                Href = form["slide_img_href1"],
                Alt = form["slide_img_alt"],
                Title = form["slide_img_title"],
                Href2 = form["slide_img_href2"],
                Href3 = form["slide_img_href3"],
                Url2 = form["slide_img_path2"],
                Url3 = form["slide_img_path3"]
            };
            long rows = slider.Add<xy_slides>(slide);
            if (rows > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }
        public string NewsAppend(NameValueCollection form)
        {
            // The cache is cleared before the insert, so it is cleared even when the insert fails.
            XY.Cache.Clear();
            Slider slider = new Slider();

            // News slides keep only the first image, link, alt and title; the second and third
            // image and link fields are stored as empty strings.
            xy_slides slide = new xy_slides()
            {
                Page = "bbs",
                Html = "",
                Height = 1,
                Width = 1,
                Url = form["slide_img_path1"],
                Href = form["slide_img_href1"],
                Alt = form["slide_img_alt"],
                Title = form["slide_img_title"],
                Href2 = "",
                Href3 = "",
                Url2 = "",
                Url3 = ""
            };
            long rows = slider.Add<xy_slides>(slide);
            if (rows > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }
        /// <summary>
        /// Looks slides up by slider type enum; GetSlidesvip, GetSlidesHezi and GetSlidesGPstyle
        /// below call their own Slider methods instead.
        /// </summary>
        public IList<xy_slides> GetSlides(com.ixvavia.common.Enums.SliderType sy)
        {
            Slider slider = new Slider();
            return slider.GetSlides(sy);
        }
        //获取vip轮播
        public IList<xy_slides> GetSlidesvip()
        {
            Slider slider = new Slider();
            return slider.GetSlidesVip();
        }
        //获取盒子动画轮播
        public IList<xy_slides> GetSlidesHezi()
        {
            return new Slider().GetSlidesHezi();
        }
        public IList<xy_slides> GetSlidesGPstyle()
        {
            Slider slider = new Slider();
            return slider.GetSlidesGPstyle();
        }
        public string Delete(NameValueCollection form)
        {
            XY.Cache.Clear();
            // The id of the slide to delete comes from the evid form field.
            int evid = XY.ToInt(form["evid"]);
            Slider slider = new Slider();
            long rows = slider.Delete<xy_slides>(evid);
            if (rows > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");
        }
        public xy_slides GetSlides(int id)
        {
            Slider slider = new Slider();
            return slider.GetSlides(id);
        }
        public string Edits(NameValueCollection form)
        {
            XY.Cache.Clear();
            // The sindex field carries the id of the slide to load, while s_index carries its new
            // order; zero is accepted here, although Append requires at least 1.
            int sid = XY.ToInt(form["sindex"]);
            int sIndex = XY.ToInt(form["s_index"]);
            if (sIndex < 0)
            {
                return "索引必须是大于等于0的正整数";
            }
            // A missing slide returns an error text before any update, so no row is written.
            xy_slides slide = GetSlides(sid);
            if (slide == null)
            {
                return "幻灯片不存在，或者已经删除";
            }
            slide.sIndex = XY.ToInt(form["s_index"]);
            Slider slider = new Slider();
            long rows = slider.Update<xy_slides>(slide);
            // The cache is cleared again after the update, so anything cached between the first
            // clear and the write is dropped as well.
            XY.Cache.Clear();
            return (rows > 0 ? "200" : Lng.Lang("MSG-0085"));
        }
        //添加合子动画轮播
        public string AppendHZ(NameValueCollection form)
        {
            Slider slider = new Slider();
            if (XY.ToInt(form["sIndex"]) <= 0)
                return "索引只能是大于0的正整数";

            // Box-animation slides keep two image paths but only the first link; the other link
            // and image fields are stored empty, and the order must be at least 1 as checked
            // above.
            xy_slides slide = new xy_slides()
            {
                Page = "hezi",
                Html = "",
                Height = 1,
                Width = 1,
                sIndex = XY.ToInt(form["sIndex"]),
                Alt = form["slide_img_alt"],
                Title = form["slide_img_title"],
                Href = form["slide_img_href1"],
                Url = form["slide_img_path1"],
                Url2 = form["slide_img_path2"],
                Href2 = "",
                Href3 = "",
                Url3 = ""
            };
            long rows = slider.Add<xy_slides>(slide);
            if (rows > 0)
            {
                return "200";
            }
            return Lng.Lang("MSG-0085");

        }

    }
}
