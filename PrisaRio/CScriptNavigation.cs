/*
 * Renders a navigation path as an HTML ul. CInfoPathRoot holds the parent entries in order, and
 * each CInfoPathParent may hold CInfoPathChild entries. GetFullPath turns each parent into an li
 * through GetNode and puts separator items between them. Children become a nested ul that inline
 * mouseover and mouseout handlers show and hide. The two Convert methods copy the shared title,
 * description, URL and new-window fields from a plain CInfoPathNavigation.
 */
using System.Collections.Generic;
using System.Web.UI;

namespace PrisaRio
{
    public class CInfoPathRoot
    {
        public bool IsLeftAlign;
        public List<CInfoPathParent> Parent = new List<CInfoPathParent>();
    }

    public class CInfoPathNavigation
    {
        public string Title;
        public string Description;
        public string Url;
        public bool NewWindow;
    }

    public class CInfoPathParent : CInfoPathNavigation
    {
        /// <summary>
        /// Copies only the four base fields, so the result starts with IsCurrent false and an empty
        /// Child list. A null Info throws NullReferenceException.
        /// </summary>
        public static CInfoPathParent Convert(CInfoPathNavigation Info)
        {
            CInfoPathParent Ret = new CInfoPathParent();
            Ret.Title = Info.Title;
            Ret.Description = Info.Description;
            Ret.Url = Info.Url;
            Ret.NewWindow = Info.NewWindow;
            return Ret;
        }

        public bool IsCurrent;
        public List<CInfoPathChild> Child = new List<CInfoPathChild>();
    }

    public class CInfoPathChild : CInfoPathNavigation
    {
        public static CInfoPathChild Convert(CInfoPathNavigation Info)
        {
            CInfoPathChild Ret = new CInfoPathChild();
            Ret.Title = Info.Title;
            Ret.Description = Info.Description;
            Ret.Url = Info.Url;
            Ret.NewWindow = Info.NewWindow;
            return Ret;
        }
    }

    public class CScriptNavigation
    {
        /// <summary>
        /// A separator is placed before every parent and the first one is then cut off, so
        /// separators appear only between entries: parents A and B give A, separator, B. With no
        /// parents the string stays empty, the cut is skipped, and an empty ul is returned.
        /// </summary>
        public static string GetFullPath(CInfoPathRoot InfoPathRoot)
        {
            string StrRet = "";

            string Separator = @"<li class=""separator""><span>&gt;</span></li>";

            foreach (var Parent in InfoPathRoot.Parent)
            {
                StrRet += Separator + GetNode(Parent);
            }
            if (StrRet.Length >= Separator.Length)
            {
                StrRet = StrRet.Substring(Separator.Length);
            }

            string StrStyle = InfoPathRoot.IsLeftAlign ? @"style=""float:left""" : "";
            return string.Format(@"<ul {0} id=""cssdropdown"">{1}</ul>", StrStyle, StrRet);
        }
        private static string GetNode(CInfoPathParent InfoPathParent)
        {
            // The current parent is rendered as a span with no link, so it cannot be clicked.
            // Other parents become anchors whose target is _blank when NewWindow is set, or empty
            // otherwise.
            string StrParent = InfoPathParent.IsCurrent
                ? @"<span title=""{{Description}}"">{{Title}}</span>"
                : @"<a title=""{{Description}}"" href=""{{Url}}"" target=""{{Target}}"">{{Title}}</a>";

            StrParent = StrParent
                .Replace("{{Title}}", InfoPathParent.Title)
                .Replace("{{Description}}", InfoPathParent.Description)
                .Replace("{{Url}}", InfoPathParent.Url)
                .Replace("{{Target}}", InfoPathParent.NewWindow ? "_blank" : "");

            string StrChild = "";

            foreach (var Child in InfoPathParent.Child)
            {
                string Format = @"<li><a title=""{{Description}}"" href=""{{Url}}"" target=""{{Target}}"">{{Title}}</a></li>";
                // Each child takes its target window from its own NewWindow.
                StrChild += Format
                    .Replace("{{Description}}", Child.Description)
                    .Replace("{{Url}}", Child.Url)
                    .Replace("{{Title}}", Child.Title)
                    .Replace("{{Target}}", Child.NewWindow ? "_blank" : "")
                    + System.Environment.NewLine;
            }
            // The nested ul is added only when there is at least one child. A childless parent has
            // no ul, which the null check in the mouseover and mouseout handlers allows for.
            if (StrChild != "")
            {
                StrChild = "<ul>" + StrChild + "</ul>";
            }

            return @"
<li class=""headlink"" onmouseover=""var ul = this.getElementsByTagName('ul').item(0); if (ul) ul.style.display = 'block';"" onmouseout=""var ul = this.getElementsByTagName('ul').item(0); if (ul) ul.style.display = 'none';"">
	{{Parent}}
	{{Child}}
</li>".Replace("{{Parent}}", StrParent).Replace("{{Child}}", StrChild);
        }
    }
}
