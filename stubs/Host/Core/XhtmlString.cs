// Stands in for the CMS host framework: a fragment of XHTML kept in a content property.
using System;
using System.Web;

namespace EPiServer.Core
{
    [Serializable]
    public class XhtmlString : IHtmlString
    {
        private readonly string _html;

        public XhtmlString(string html)
        {
            _html = html ?? string.Empty;
        }

        public string ToHtmlString() => _html;

        public override string ToString() => _html;
    }
}
