// Stands in for the CMS host framework: the editors' dashboard, a plain page that shows the gadgets of the shell's modules
// (their [Gadget] controllers). Each gadget gets a box of its own with its Index view, a menu of its [GadgetAction]s,
// its [ScriptResource] and [CssResource] files on the page, and its ClientScriptInitMethod called with the box's content
// element and a small gadget object: id, url(action), load(url, target, done), post(form, target, done). A gadget
// without a client script gets its forms posted into its box by the page. A gadget's id is made of its controller's
// name, so its settings stay the same from one visit to the next.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Routing;
using EPiServer.Framework.Localization;
using EPiServer.Shell.Web;

namespace EPiServer.Shell.Gadgets
{
    public class Dashboard : IHttpHandler, IRouteHandler
    {
        private readonly List<KeyValuePair<string, Type>> _gadgets = new List<KeyValuePair<string, Type>>();

        /// <summary>Adds the gadget controllers among <paramref name="controllers"/>, answered under <paramref name="routeBasePath"/>.</summary>
        public void Add(string routeBasePath, IEnumerable<Type> controllers)
        {
            _gadgets.AddRange(controllers.Where(t => t.IsDefined(typeof(GadgetAttribute), false)).OrderBy(t => t.Name)
                .Select(t => new KeyValuePair<string, Type>(routeBasePath, t)));
        }

        public bool IsReusable => true;

        public IHttpHandler GetHttpHandler(RequestContext requestContext) => this;

        public void ProcessRequest(HttpContext context)
        {
            var html = new StringBuilder("<!DOCTYPE html>\n<html><head><title>Dashboard</title><link rel=\"icon\" href=\"data:,\" />\n");
            var types = _gadgets.Select(g => g.Value).ToList();
            foreach (var path in types.SelectMany(t => t.GetCustomAttributes(typeof(CssResourceAttribute), false).Cast<CssResourceAttribute>()).Select(a => a.Path).Distinct())
            {
                html.AppendFormat("<link rel=\"stylesheet\" type=\"text/css\" href=\"{0}\" />\n", Attribute(VirtualPathUtility.ToAbsolute(path)));
            }
            foreach (var path in types.SelectMany(t => t.GetCustomAttributes(typeof(ScriptResourceAttribute), false).Cast<ScriptResourceAttribute>()).Select(a => a.Path).Distinct())
            {
                html.AppendFormat("<script type=\"text/javascript\" src=\"{0}\"></script>\n", Attribute(VirtualPathUtility.ToAbsolute(path)));
            }
            html.Append("<script type=\"text/javascript\">\n").Append(Script).Append("</script>\n</head><body>\n");
            foreach (var gadget in _gadgets)
            {
                var type = gadget.Value;
                var attribute = (GadgetAttribute)type.GetCustomAttributes(typeof(GadgetAttribute), false)[0];
                var name = type.Name.Substring(0, type.Name.Length - "Controller".Length);
                var title = (attribute.ResourceType ?? type).GetProperty("Title", BindingFlags.Public | BindingFlags.Static)?.GetValue(null) as string ?? attribute.Name ?? name;
                html.AppendFormat("<div class=\"epi-gadget\" data-gadget-id=\"{0}\" data-route=\"{1}\" data-init=\"{2}\">\n",
                    new Guid(MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(type.FullName))), Attribute(VirtualPathUtility.ToAbsolute("~/" + gadget.Key + "/" + name + "/")), Attribute(attribute.ClientScriptInitMethod));
                html.Append("<h2>");
                if (attribute.IconUrl != null)
                {
                    html.AppendFormat("<img src=\"{0}\" alt=\"\" /> ", Attribute(VirtualPathUtility.ToAbsolute(attribute.IconUrl)));
                }
                html.Append(HttpUtility.HtmlEncode(title)).Append("</h2>\n<div class=\"epi-gadget-menu\">");
                foreach (var action in type.GetMethods().Where(m => m.IsDefined(typeof(GadgetActionAttribute), false)))
                {
                    var text = LocalizationService.Current.GetString(((GadgetActionAttribute)action.GetCustomAttributes(typeof(GadgetActionAttribute), false)[0]).TextResourceKey, action.Name);
                    html.AppendFormat("<a href=\"#\" data-action=\"{0}\">{1}</a> ", Attribute(action.Name), HttpUtility.HtmlEncode(text));
                }
                html.Append("</div>\n<div class=\"epi-gadget-content\"></div>\n</div>\n");
            }
            html.Append("</body></html>");
            context.Response.ContentType = "text/html";
            context.Response.Write(html.ToString());
        }

        private static string Attribute(string value) => HttpUtility.HtmlAttributeEncode(value ?? string.Empty);

        /// <summary>The page's part: each box's gadget object, its Index, its menu and its init method.</summary>
        private const string Script = @"document.addEventListener('DOMContentLoaded', function () {
    Array.prototype.forEach.call(document.querySelectorAll('.epi-gadget'), function (box) {
        var content = box.querySelector('.epi-gadget-content'), init = box.getAttribute('data-init');
        var gadget = {
            id: box.getAttribute('data-gadget-id'),
            url: function (action) { return box.getAttribute('data-route') + action + '?gadgetId=' + gadget.id; },
            load: function (url, target, done) { send('GET', url, null, target, done); },
            post: function (form, target, done) {
                send('POST', form.action, new URLSearchParams(new FormData(form)).toString(), target, done);
            }
        };
        function send(method, url, body, target, done) {
            var request = new XMLHttpRequest();
            request.open(method, url);
            request.setRequestHeader('X-Requested-With', 'XMLHttpRequest');
            if (body !== null) request.setRequestHeader('Content-Type', 'application/x-www-form-urlencoded');
            request.onload = function () {
                (target || content).innerHTML = request.responseText;
                if (done) done(request);
            };
            request.send(body);
        }
        Array.prototype.forEach.call(box.querySelectorAll('.epi-gadget-menu a'), function (link) {
            link.addEventListener('click', function (e) {
                e.preventDefault();
                gadget.load(gadget.url(link.getAttribute('data-action')));
            });
        });
        if (!init) {
            content.addEventListener('submit', function (e) { e.preventDefault(); gadget.post(e.target); });
        }
        gadget.load(gadget.url('Index'), null, function () {
            if (init) init.split('.').reduce(function (o, n) { return o[n]; }, window)(content, gadget);
        });
    });
});
";
    }
}
