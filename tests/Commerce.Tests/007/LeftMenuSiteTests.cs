using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Commerce.Tests.Part010;
using Mediachase.Commerce.Customization;
using Microsoft.Data.SqlClient;
using Xunit;
using static Commerce.Tests.Part007.BackOfficeSiteTests;

namespace Commerce.Tests.Part007
{
    /// <summary>
    /// The left menu customized in the running back office as the administrator does it: the list's commands post to the
    /// shell's command manager, which creates the handler that the view's command configuration names; the edit and
    /// publish views save through their forms; the shell's left menu shows each change.
    /// </summary>
    [Collection("ServiceLocator")]
    public class LeftMenuSiteTests
    {
        private const string Shell = "Apps/Shell/Pages/episerverdefault.aspx?_a=";
        private const string List = Shell + "Customization&_v=LeftMenuItem-List";

        [Fact]
        public void MenuItemsAreHiddenShownEditedUndonePublishedAndDeletedAndTheLogInAndOutAreLogged()
        {
            DateTime start = DateTime.UtcNow.AddSeconds(-1);
            string text = "Partners " + Guid.NewGuid().ToString("N").Substring(0, 6);
            using (var site = new BackOfficeSiteTests())
            {
                try
                {
                    site.LogInAsAdministrator(List);
                    Assert.Equal("Markets", MenuText(site, "_v=MarketList"));

                    // The toolbar's hide and show commands act on the first checked item, which their script sends.
                    string html = Post(site, List, "__EVENTTARGET", "CM", "__EVENTARGUMENT", "{\"CommandName\":\"cmdCustomizationHideItem\",\"CommandArguments\":{\"primaryKeyId\":\"Markets/MarketList\"}}");
                    Assert.Equal(new[] { "Markets/MarketList", "Markets", "10", "False", "False", "True" }, Row(html, "Markets/MarketList").Take(6));
                    Assert.Null(MenuText(site, "_v=MarketList"));
                    Post(site, List, "__EVENTTARGET", "CM", "__EVENTARGUMENT", "{\"CommandName\":\"cmdCustomizationShowItem\",\"CommandArguments\":{\"primaryKeyId\":\"Markets/MarketList\"}}");
                    Assert.Equal("Markets", MenuText(site, "_v=MarketList"));

                    // The edit view (the row's edit command opens it) saves the text, the order and an uploaded icon, which the
                    // form then shows from the business-foundation file download; the row's undo takes them back.
                    string edit = Shell + "Customization&_v=LeftMenuItem-Edit&FullId=Markets/MarketList&added=False";
                    var form = new MultipartFormDataContent();
                    foreach (Match hidden in Regex.Matches(Get(site, edit), "<input[^>]*type=\"hidden\"[^>]*name=\"([^\"]+)\"[^>]*value=\"([^\"]*)\""))
                        form.Add(new StringContent(WebUtility.HtmlDecode(hidden.Groups[2].Value)), hidden.Groups[1].Value);
                    form.Add(new StringContent("Markets and sites"), "View$ItemText");
                    form.Add(new StringContent("30"), "View$ItemOrder");
                    form.Add(new StringContent("Save"), "View$SaveButton");
                    form.Add(new ByteArrayContent(Encoding.UTF8.GetBytes("ICON")), "View_fAssetFile", "icon.txt");
                    Assert.True(site.Client.PostAsync(edit, form).Result.IsSuccessStatusCode);
                    Assert.Equal("Markets and sites", MenuText(site, "_v=MarketList"));
                    string icon = WebUtility.HtmlDecode(Regex.Match(Get(site, edit), "<img src=\"([^\"]*DownloadFile\\.aspx[^\"]*)\" id=\"View_imgPhoto\"").Groups[1].Value);
                    Assert.Equal("ICON", site.Client.GetStringAsync(new Uri(new Uri(site.Client.BaseAddress, edit), icon)).Result);
                    html = Get(site, List);
                    Assert.Equal(new[] { "Markets/MarketList", "Markets and sites", "30", "True", "False" }, Row(html, "Markets/MarketList").Take(5));
                    Post(site, List, "__EVENTTARGET", "CM", "__EVENTARGUMENT", RowCommand(html, "Markets/MarketList", "cmdCustomizationGridLeftMenuItemDelete"));
                    Assert.Equal("Markets", MenuText(site, "_v=MarketList"));

                    // A business-foundation class's list published under the tab chosen in the tree, then deleted from its row. The
                    // tree (part 008's tree panel with its script) shows the left menu from its tree source, a node for each tab
                    // and link by its full id, the published item too.
                    string publish = Shell + "Customization&_v=Publish&ClassName=Contact";
                    Assert.Contains(Regex.Matches(Get(site, publish), "<script src=\"/(WebResource\\.axd[^\"]*)\"").Cast<Match>(),
                        m => Get(site, WebUtility.HtmlDecode(m.Groups[1].Value)).Contains("Mediachase.JsTreePanel.registerClass"));
                    const string tree = "Apps/Shell/Pages/TreeSource.aspx?mode=full";
                    Assert.Contains("\"id\":\"Markets/MarketList\"", Get(site, tree));
                    Assert.Contains("window.close()", Post(site, publish,
                        "View$NodeIdField", "Markets", "View$ItemText", text, "View$ItemOrder", "50", "__EVENTTARGET", "View$PublishButton"));
                    Assert.Equal(text, MenuText(site, "ChangeBafView(&#39;Contact&#39;, &#39;List&#39;"));
                    Assert.Matches("\"id\":\"Markets/[0-9a-f]{32}\"[^{}]*\"text\":\"" + text + "\"", Get(site, tree));
                    html = Get(site, List);
                    string added = Regex.Match(html, "value=\"(Markets/[0-9a-f]{32})\"").Groups[1].Value;
                    Assert.Equal(new[] { added, text, "50", "False", "True" }, Row(html, added).Take(5));
                    Post(site, List, "__EVENTTARGET", "CM", "__EVENTARGUMENT", RowCommand(html, added, "cmdCustomizationGridLeftMenuItemDelete"));
                    Assert.Null(MenuText(site, "ChangeBafView(&#39;Contact&#39;, &#39;List&#39;"));

                    // The log-in and the log-out are written to the application log as the user's.
                    Assert.Contains("You are logged out.", Get(site, "LogOut.aspx"));
                    using (SqlConnection connection = new SqlConnection(Part015.DatabaseHost.ConnectionString))
                    {
                        connection.Open();
                        SqlCommand command = new SqlCommand("SELECT [Operation], [Succeeded] FROM [dbo].[ApplicationLog] WHERE [Username] = @Username AND [Created] >= @Created ORDER BY [LogId]", connection);
                        command.Parameters.AddWithValue("@Username", "admin");
                        command.Parameters.AddWithValue("@Created", start);
                        var log = new System.Collections.Generic.List<string>();
                        using (SqlDataReader reader = command.ExecuteReader())
                            while (reader.Read())
                                log.Add(reader.GetString(0) + " " + reader.GetBoolean(1));
                        Assert.Equal(new[] { "LOGIN True", "LOGOUT True" }, log);
                    }
                }
                finally
                {
                    using (new CommerceDatabaseHost("ReadWrite"))
                    {
                        HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", ""), new HttpResponse(new System.IO.StringWriter()));
                        NavigationManager.ShowCustomizationItem("Markets/MarketList");
                        NavigationManager.UndoModifyNavigationItem("Markets/MarketList");
                        HttpContext.Current = null;
                    }
                }
            }
        }

        private static string Post(BackOfficeSiteTests site, string url, params string[] values)
        {
            var response = site.PostBackForm(url, values);
            string html = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.IsSuccessStatusCode, html);
            return html;
        }

        /// <summary>The text of the shell's left-menu link whose address holds the given text, or null.</summary>
        private static string MenuText(BackOfficeSiteTests site, string address)
        {
            Match link = Regex.Match(Get(site, Shell + "Customer&_v=RolesList"), "<a href=\"[^\"]*" + Regex.Escape(address) + "[^\"]*\">([^<]*)</a>");
            return link.Success ? WebUtility.HtmlDecode(link.Groups[1].Value) : null;
        }

        /// <summary>The cells' texts of the list's row of the item (its check box's column left out).</summary>
        private static string[] Row(string html, string fullId)
        {
            string row = Regex.Match(html, "<tr><td><input type=\"checkbox\" value=\"" + Regex.Escape(fullId) + "\".*?</tr>").Value;
            return Regex.Matches(row, "<td[^>]*>(.*?)</td>").Cast<Match>().Skip(1)
                .Select(c => Regex.Replace(WebUtility.HtmlDecode(c.Groups[1].Value), "<[^>]*>", "")).ToArray();
        }

        /// <summary>The arguments that the row's button of the command posts to the command manager.</summary>
        private static string RowCommand(string html, string fullId, string command)
        {
            string row = Regex.Match(html, "<tr><td><input type=\"checkbox\" value=\"" + Regex.Escape(fullId) + "\".*?</tr>").Value;
            return WebUtility.HtmlDecode(Regex.Match(row, "raiseScriptCommandHandler\\(&#39;" + command + "&#39;, &#39;(.*?)&#39;\\)").Groups[1].Value);
        }
    }
}
