using System;
using System.Web;

using com.ixvavia.business;
using com.ixvavia.common;


namespace com.ixvavia.modulecontrol.Staticpage
{
        /// <summary>
        /// Keys that identify a static page. Each constant has a display name under the same member
        /// name in PageName.
        /// </summary>
        struct PageKey
        {
            /// <summary>
            /// 首页
            /// </summary>
            internal const string Index = "index";
            /// <summary>
            /// 游戏大厅
            /// </summary>
            internal const string Game = "game";
            /// <summary>
            /// 客服中心
            /// </summary>
            internal const string Service = "service";
        }
        /// <summary>
        /// Display names shown for each page. Keep these in step with PageKey, member for member.
        /// </summary>
        struct PageName
        {
            /// <summary>
            /// 首页
            /// </summary>
            internal const string Index = "首页";
            /// <summary>
            /// 游戏大厅
            /// </summary>
            internal const string Game = "游戏大厅";
            /// <summary>
            /// 客服中心
            /// </summary>
            internal const string Service = "客服中心";
        }
}
