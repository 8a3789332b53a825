using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using Commerce.Tests.Part010;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Customization;
using Mediachase.Ibn.Web.UI;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// Left-menu and page customization as the back office's command handlers do it, created by
	/// their type names, on the customization classes the commerce start-up installs.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CustomizationTests
	{
		private const string Assembly = ", Mediachase.Commerce.Manager";

		private static void Request(string query)
		{
			try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", query), new HttpResponse(new StringWriter()));
		}

		private static void Invoke(string handler, params string[] pairs)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			for (int i = 0; i < pairs.Length; i += 2)
				args.Add(pairs[i], pairs[i + 1]);
			((ICommand)AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers." + handler + Assembly)).Invoke(null, new CommandParameters("cmd", args));
		}

		[Fact]
		public void MenuItemsAreHiddenShownChangedUndoneAddedAndDeleted()
		{
			using (new CommerceDatabaseHost("ReadWrite"))
			{
				string tab = "Tab" + Guid.NewGuid().ToString("N").Substring(0, 8);
				string link = tab + "/Entries";
				Request("");

				Invoke("HideItemHandler", "primaryKeyId", link);
				Assert.NotNull(NavigationManager.GetCustomizationItem(link, ItemCommandType.Remove));
				Assert.True(CHelper.NeedToBindGrid());
				Invoke("ShowItemHandler", "primaryKeyId", link);
				Assert.Null(NavigationManager.GetCustomizationItem(link, ItemCommandType.Remove));

				NavigationManager.ModifyNavigationItem(link, 30, "Products", "catalog:mng:view", null);
				var changed = NavigationManager.GetCustomizationItemArguments(link, ItemCommandType.Xml);
				Assert.Equal("Products", changed["text"].Value);
				Assert.Equal("30", changed["order"].Value);
				Invoke("UndoLeftMenuItemHandler", "primaryKeyId", link);
				Assert.Empty(NavigationManager.GetCustomizationItemArguments(link, ItemCommandType.Xml));

				NavigationManager.AddClientScriptItem(tab, 5, "Report", "openReport()", string.Empty, null);
				string added = BusinessManager.List(CustomizationItemEntity.ClassName, new[] { FilterElement.EqualElement(CustomizationItemEntity.FieldCommandType, (int)ItemCommandType.ClientAction) })
					.Cast<CustomizationItemEntity>().Select(i => i.XmlFullId).Single(id => id.StartsWith(tab + "/"));
				Assert.Equal("openReport()", NavigationManager.GetCustomizationItemArguments(added, ItemCommandType.ClientAction)["clientscript"].Value);
				NavigationManager.UpdateNavigationItem(added, 5, "Report", "~/report.aspx", string.Empty, null);
				var updated = NavigationManager.GetCustomizationItemArguments(added, ItemCommandType.ClientAction);
				Assert.Equal("Navigate", updated["commandtype"].Value);
				Assert.False(updated.ContainsKey("clientscript"));

				Invoke("LeftMenuItemDeleteHandler", "primaryKeyId", added, "added", "true");
				Assert.NotNull(NavigationManager.GetCustomizationItem(added, ItemCommandType.ClientAction));
				Invoke("LeftMenuItemDeleteHandler", "GridCommand", "true", "primaryKeyId", added, "added", "true");
				Assert.Null(NavigationManager.GetCustomizationItem(added, ItemCommandType.ClientAction));
			}
		}

		[Fact]
		public void NavigationXmlShowsHiddenChangedAndPublishedItems()
		{
			using (new CommerceDatabaseHost("ReadWrite"))
			{
				Request("");
				Invoke("HideItemHandler", "primaryKeyId", "Catalog/CurrenciesList");
				NavigationManager.ModifyNavigationItem("Markets/MarketList", 30, "Markets and sites", string.Empty, null);
				NavigationManager.AddClientScriptItem("Markets", 5, "Report", "openReport()", string.Empty, null);
				try
				{
					System.Xml.XPath.XPathNavigator view = Mediachase.BusinessFoundation.XmlObjectModel.XmlModelHelper.GetXmlByViewId("LeftMenu", true);
					System.Xml.XmlNamespaceManager ns = new System.Xml.XmlNamespaceManager(view.NameTable);
					ns.AddNamespace("ns", "http://schemas.mediachase.com/calretec/view");
					Assert.Equal("true", view.SelectSingleNode("ns:View/ns:Navigation/ns:Tabs/ns:Tab[@id='Catalog']/ns:Link[@id='CurrenciesList']/@hidden", ns).Value);
					System.Xml.XPath.XPathNavigator changed = view.SelectSingleNode("ns:View/ns:Navigation/ns:Tabs/ns:Tab[@id='Markets']/ns:Link[@id='MarketList']", ns);
					Assert.Equal(new[] { "Markets and sites", "30", "true" }, new[] { changed.GetAttribute("text", ""), changed.GetAttribute("order", ""), changed.GetAttribute("changed", "") });
					System.Xml.XPath.XPathNavigator added = view.SelectSingleNode("ns:View/ns:Navigation/ns:Tabs/ns:Tab[@id='Markets']/ns:Link[@added='true']", ns);
					Assert.Equal(new[] { "Report", "5", "openReport()" }, new[] { added.GetAttribute("text", ""), added.GetAttribute("order", ""), added.GetAttribute("clientscript", "") });
					// The customization's menu list marks the hidden link (and not the tab).
					// (made without its constructor, whose user profile needs a hosted request)
					var list = (Mediachase.Commerce.Manager.Apps.Customization.Modules.LeftMenuItems)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(Mediachase.Commerce.Manager.Apps.Customization.Modules.LeftMenuItems));
					var listView = new Mediachase.Commerce.Manager.Core.Controls.CalretecListViewControl();
					typeof(Mediachase.Commerce.Manager.Apps.Customization.Modules.LeftMenuItems).GetField("MyListView", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(list, listView);
					HttpContext context = HttpContext.Current;
					HttpContext.Current = null; // the navigation's serializer reads App.config, not a web configuration
					try { typeof(Mediachase.Commerce.Manager.Apps.Customization.Modules.LeftMenuItems).GetMethod("LoadDataAndDataBind", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(list, new object[] { "" }); }
					catch (System.Reflection.TargetInvocationException) { } // binding needs the markup's templates; the rows are set before it
					HttpContext.Current = context;
					var rows = ((System.Data.DataView)listView.DataSource).Table.Rows.Cast<System.Data.DataRow>();
					Assert.Equal(new[] { "Catalog/CurrenciesList" }, rows.Where(r => (bool)r["Hidden"]).Select(r => (string)r["FullId"]).ToArray());
					Assert.NotNull(XmlBuilder.GetCustomizationXml(null, StructureType.Navigation, new Selector(string.Empty, string.Empty, string.Empty)).CreateNavigator().SelectSingleNode("Navigation/Tabs/Tab[@id='Markets']/Link[@id='MarketList'][@text='Markets and sites']"));

					Invoke("ShowItemHandler", "primaryKeyId", "Catalog/CurrenciesList");
					Assert.Null(Mediachase.BusinessFoundation.XmlObjectModel.XmlModelHelper.GetXmlByViewId("LeftMenu", true).SelectSingleNode("//*[@hidden]"));
				}
				finally
				{
					NavigationManager.ShowCustomizationItem("Catalog/CurrenciesList");
					NavigationManager.UndoModifyNavigationItem("Markets/MarketList");
					foreach (CustomizationItemEntity item in BusinessManager.List(CustomizationItemEntity.ClassName, new[] { FilterElement.EqualElement(CustomizationItemEntity.FieldCommandType, (int)ItemCommandType.ClientAction) }))
						if (item.XmlFullId.StartsWith("Markets/"))
							NavigationManager.DeleteNavigationItem(item.XmlFullId);
				}
			}
		}

		[Fact]
		public void PageIsResetAtTheUsersLevelAndDeletedAtEveryLevel()
		{
			using (new CommerceDatabaseHost("ReadWrite"))
			{
				Guid uid = Guid.NewGuid(), user = Guid.NewGuid();
				PrimaryKeyId global = CreatePage(uid, null);
				PrimaryKeyId own = CreatePage(uid, user);

				Request("ClassName=Principal&ObjectId=" + user);
				Invoke("UndoPageHandler", "primaryKeyId", own.ToString());
				Assert.Equal(new[] { global }, Pages(uid));

				Invoke("DeletePageHandler");
				Assert.Single(Pages(uid));
				CreatePage(uid, user);
				Invoke("DeletePageHandler", "Uid", uid.ToString());
				Assert.Empty(Pages(uid));
			}
		}

		private static PrimaryKeyId CreatePage(Guid uid, Guid? user)
		{
			CustomPageEntity page = (CustomPageEntity)BusinessManager.InitializeEntity(CustomPageEntity.ClassName);
			page.Title = "Dashboard";
			page.Uid = uid;
			page.UserId = user;
			page.TemplateId = Guid.NewGuid();
			page.Created = page.Modified = DateTime.UtcNow;
			page.CreatorId = page.ModifierId = Guid.NewGuid();
			return BusinessManager.Create(page);
		}

		private static PrimaryKeyId[] Pages(Guid uid)
		{
			return BusinessManager.List(CustomPageEntity.ClassName, new[] { FilterElement.EqualElement(CustomPageEntity.FieldUid, uid) }).Select(p => p.PrimaryKeyId.Value).ToArray();
		}
	}
}
