// Stand-in for the maker's PRINENOR.Controls.Pager: the page-number bar of the paged list pages
// (BasePage_EditList_Pager_NoFresh in 007 WebBase/BasePage.cs keeps it in pageInfo). The list data
// reach the browser through the ASP.NET client callback, so each page link calls the doCallBack
// function those base pages register, with "PageTo|<extra parameters>|<page>" (the form their
// RaiseCallbackEvent splits into Act(actName, customArg, pageIndex)); each link also carries its page
// number in data-page for the page's own script.
using System;
using System.Globalization;
using System.Text;
using System.Web;

namespace PRINENOR.Controls.Pager
{
    /// <summary>The look of the bar.</summary>
    public enum Stlye
    {
        /// <summary>Record and page count, first/previous, page numbers, next/last.</summary>
        Normal,
        /// <summary>Page count and previous/next only.</summary>
        Simple
    }

    public class AjaxCreator
    {
        private readonly Stlye style;

        public AjaxCreator() : this(Stlye.Normal)
        {
        }

        public AjaxCreator(Stlye style)
        {
            this.style = style;
        }

        /// <summary>
        /// The bar for page currPage of recordCount records in pages of pageSize, with at most navCount
        /// page numbers around the current one; extraParams goes into every page request.
        /// </summary>
        public string ShowPageNavigation(int currPage, int recordCount, int pageSize, int navCount, string extraParams, out int pageCount)
        {
            pageCount = recordCount <= 0 ? 0 : (pageSize <= 0 ? 1 : (recordCount + pageSize - 1) / pageSize);
            int current = Math.Max(1, Math.Min(currPage, Math.Max(pageCount, 1)));
            string args = extraParams ?? string.Empty;

            StringBuilder sb = new StringBuilder("<div class=\"pager\">");
            if (this.style == Stlye.Normal)
            {
                sb.AppendFormat("<span class=\"pager-info\">共{0}条记录 第{1}/{2}页</span> ", recordCount, current, pageCount);
                AppendLink(sb, "首页", 1, current > 1, args);
            }
            else
            {
                sb.AppendFormat("<span class=\"pager-info\">{0}/{1}</span> ", current, pageCount);
            }
            AppendLink(sb, "上一页", current - 1, current > 1, args);

            if (this.style == Stlye.Normal && pageCount > 0)
            {
                int shown = Math.Max(1, Math.Min(navCount, pageCount));
                int first = Math.Max(1, Math.Min(current - shown / 2, pageCount - shown + 1));
                for (int p = first; p < first + shown; p++)
                {
                    if (p == current)
                    {
                        sb.AppendFormat("<span class=\"current\" data-page=\"{0}\">{0}</span> ", p);
                    }
                    else
                    {
                        AppendLink(sb, p.ToString(CultureInfo.InvariantCulture), p, true, args);
                    }
                }
            }

            AppendLink(sb, "下一页", current + 1, current < pageCount, args);
            if (this.style == Stlye.Normal)
            {
                AppendLink(sb, "尾页", pageCount, current < pageCount, args);
            }
            return sb.Append("</div>").ToString();
        }

        private static void AppendLink(StringBuilder sb, string text, int page, bool enabled, string args)
        {
            if (!enabled)
            {
                sb.Append("<span class=\"disabled\">").Append(text).Append("</span> ");
                return;
            }
            string call = "doCallBack('" + HttpUtility.JavaScriptStringEncode("PageTo|" + args + "|" + page) + "');return false;";
            sb.AppendFormat("<a href=\"#\" data-page=\"{0}\" onclick=\"{1}\">{2}</a> ", page, HttpUtility.HtmlAttributeEncode(call), text);
        }
    }
}
