// Stand-in for the PagedList.Mvc package (not served here): the pager that the Index views call.
using System;
using System.Text;
using System.Web;
using System.Web.Mvc;

namespace PagedList.Mvc
{
    public static class HtmlHelper
    {
        public static MvcHtmlString PagedListPager(this System.Web.Mvc.HtmlHelper html, IPagedList list, Func<int, string> generatePageUrl)
        {
            StringBuilder sb = new StringBuilder("<ul class=\"pagination\">");
            // Every page number is written, with no previous or next links, unlike PagedList.Mvc's
            // default pager.
            for (int page = 1; page <= list.PageCount; page++)
            {
                if (page == list.PageNumber)
                    sb.Append("<li class=\"active\"><span>" + page + "</span></li>");
                else
                    sb.Append("<li><a href=\"" + HttpUtility.HtmlAttributeEncode(generatePageUrl(page)) + "\">" + page + "</a></li>");
            }
            return MvcHtmlString.Create(sb.Append("</ul>").ToString());
        }
    }
}
