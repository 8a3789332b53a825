using System;
using System.IO;
using System.Linq;
using System.Security.Principal;
using System.Web;
using Commerce.Tests.Part015;
using EPiServer.DataAbstraction;
using EPiServer.Framework.Initialization;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Manager;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The generic business-foundation entity handlers, created by their type names, deleting the
	/// checked entities of a meta class made through the meta-model helper, for a user who may
	/// manage Business Foundation.
	/// </summary>
	[Collection("ServiceLocator")]
	public class EntityHandlerTests
	{
		private const string Handlers = "Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers.";

		private static void Request(string form)
		{
			try { _ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance; } catch (NullReferenceException) { }
			HttpRequest request = new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", "");
			HttpContext.Current = new HttpContext(request, new HttpResponse(new StringWriter()));
			if (form != null)
			{
				// The grid's checked rows as the page posts them (System.Web reads a posted form only from a hosted request).
				System.Reflection.FieldInfo field = typeof(HttpRequest).GetField("form", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
				System.Collections.Specialized.NameValueCollection posted = (System.Collections.Specialized.NameValueCollection)Activator.CreateInstance(field.FieldType, true);
				posted.Add("grid_checkedItems", form);
				field.SetValue(request, posted);
			}
		}

		private static ICommand Handler(string name)
		{
			return (ICommand)AssemblyUtil.LoadObject(Handlers + name + ", Mediachase.Commerce.Manager");
		}

		[Fact]
		public void CheckedEntitiesAreDeletedOnlyWithTheBusinessFoundationPermission()
		{
			IPrincipal previous = PrincipalInfo.CurrentPrincipal;
			using (new DatabaseHost(typeof(DataContext)))
			{
				InitializationEngine engine = new InitializationEngine(new[] { typeof(PermissionService).Assembly });
				engine.Initialize();
				try
				{
					ServiceLocator.Current.GetInstance<PermissionRepository>().SavePermissionsAsync(CorePermissions.CoreBusinessFoundation, new[] { new SecurityEntity("Admins", SecurityEntityType.Role) }).Wait();
					DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
					string name = "Tool" + Guid.NewGuid().ToString("N").Substring(0, 8);
					MetaDataWrapper.CreateMetaClass(name, "Tool", "Tools", false, "Title", "Title", 100);
					EntityObject hammer = BusinessManager.InitializeEntity(name);
					hammer["Title"] = "Hammer";
					PrimaryKeyId hammerId = BusinessManager.Create(hammer);
					EntityObject saw = BusinessManager.InitializeEntity(name);
					saw["Title"] = "Saw";
					PrimaryKeyId sawId = BusinessManager.Create(saw);

					CommandParameters parameters = new CommandParameters("Delete", new System.Collections.Generic.Dictionary<string, string> { { "GridId", "grid" } });
					Request(hammerId + "::" + name);
					PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("bob"), new string[0]);
					Assert.Throws<AccessDeniedException>(() => Handler("DeleteSelectedEntityHandler").Invoke(new CommandManager(), parameters));
					Assert.Equal(2, BusinessManager.List(name, new FilterElement[0]).Length);

					PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "Admins" });
					Handler("DeleteSelectedEntityHandler").Invoke(new CommandManager(), parameters);
					Assert.Equal(new[] { sawId }, Array.ConvertAll(BusinessManager.List(name, new FilterElement[0]), e => e.PrimaryKeyId.Value));
					Assert.True(CHelper.NeedToDataBind());

					Request(null);
					CHelper.AddToContext("ObjectId", hammerId);
					CHelper.AddToContext("ClassName", name);
					CommandManager sender = new CommandManager();
					Handler("DeleteEntityHandler").Invoke(sender, parameters);
					Assert.False(String.IsNullOrEmpty(sender.InfoMessage));
				}
				finally
				{
					PrincipalInfo.CurrentPrincipal = previous;
					engine.Uninitialize();
				}
			}
		}

		[Fact]
		public void CheckedEntitiesAreUnboundFromTheEntityWithoutBeingDeleted()
		{
			using (new DatabaseHost(typeof(DataContext)))
			{
				DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
				string suffix = Guid.NewGuid().ToString("N").Substring(0, 8);
				MetaDataWrapper.CreateMetaClass("Project" + suffix, "Project", "Projects", false, "Title", "Title", 100);
				MetaDataWrapper.CreateMetaClass("Tool" + suffix, "Tool", "Tools", false, "Title", "Title", 100);
				string bridge = "ProjectTool" + suffix;
				MetaDataWrapper.CreateBridgeClass(bridge, "Project tool", "Project tools", "Project" + suffix, "Field1", "Project", "Tool" + suffix, "Field2", "Tool");
				PrimaryKeyId project = BusinessManager.Create(Entity("Project" + suffix, "Bridge"));
				PrimaryKeyId hammer = BusinessManager.Create(Entity("Tool" + suffix, "Hammer"));
				PrimaryKeyId saw = BusinessManager.Create(Entity("Tool" + suffix, "Saw"));
				foreach (PrimaryKeyId tool in new[] { hammer, saw })
				{
					// Binding: a bridge row between the project and the tool.
					EntityObject link = BusinessManager.InitializeEntity(bridge);
					link["Field1Id"] = project;
					link["Field2Id"] = tool;
					BusinessManager.Create(link);
				}

				Request(hammer + "::Tool" + suffix);
				CHelper.AddToContext("BridgeClassName", bridge);
				CHelper.AddToContext("Field1Name", "Field1Id");
				CHelper.AddToContext("Field2Name", "Field2Id");
				CHelper.AddToContext("Field1Value", project.ToString());
				Handler("DeleteSelectedBridgeEntityHandler").Invoke(new CommandManager(), new CommandParameters("Unbind", new System.Collections.Generic.Dictionary<string, string> { { "GridId", "grid" } }));

				Assert.Equal(new object[] { saw }, Array.ConvertAll(BusinessManager.List(bridge, new FilterElement[0]), e => e["Field2Id"]));
				Assert.Equal(2, BusinessManager.List("Tool" + suffix, new FilterElement[0]).Length);
				Assert.True(CHelper.NeedToDataBind());
			}
		}

		[Fact]
		public void EntitiesOfTheClassAreExportedAsATableXmlAndVCards()
		{
			using (new DatabaseHost(typeof(DataContext)))
			{
				DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
				string name = "Partner" + Guid.NewGuid().ToString("N").Substring(0, 8);
				MetaDataWrapper.CreateMetaClass(name, "Partner", "Partners", false, "Title", "Name", 100);
				var attributes = new Mediachase.BusinessFoundation.Data.Meta.Management.AttributeCollection();
				attributes.Add("MaxLength", 100);
				MetaDataWrapper.CreateMetaField(DataContext.Current.GetMetaClass(name), attributes, "Mail", "E-mail", "EMail", true, String.Empty);
				EntityObject partner = Entity(name, "Smith & Sons");
				partner["Mail"] = "info@smith.example";
				BusinessManager.Create(partner);
				BusinessManager.Create(Entity(name, "Jones"));

				StringWriter excel = new StringWriter();
				Mediachase.Ibn.Web.UI.MetaUIEntity.Modules.ExportModule.Export(name, Mediachase.Ibn.Web.UI.MetaUIEntity.Modules.ExportMode.Excel, excel);
				Assert.Contains("<th>Name</th>", excel.ToString());
				Assert.Contains("<th>E-mail</th>", excel.ToString());
				Assert.Contains("<td>Smith &amp; Sons</td>", excel.ToString());
				Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(excel.ToString(), "<tr>").Count);

				StringWriter xml = new StringWriter();
				Mediachase.Ibn.Web.UI.MetaUIEntity.Modules.ExportModule.Export(name, Mediachase.Ibn.Web.UI.MetaUIEntity.Modules.ExportMode.Xml, xml);
				System.Data.DataSet read = new System.Data.DataSet();
				read.ReadXml(new StringReader(xml.ToString()));
				Assert.Equal(new[] { "Smith & Sons", "Jones" }, read.Tables[name].Rows.Cast<System.Data.DataRow>().Select(r => (string)r["Title"]).OrderByDescending(t => t.Length).ToArray());

				StringWriter vcf = new StringWriter();
				Mediachase.Ibn.Web.UI.MetaUIEntity.Modules.ExportModule.Export(name, Mediachase.Ibn.Web.UI.MetaUIEntity.Modules.ExportMode.Vcf, vcf);
				Assert.Contains("FN:Smith & Sons" + Environment.NewLine + "EMAIL;TYPE=INTERNET:info@smith.example" + Environment.NewLine + "END:VCARD", vcf.ToString());
				Assert.Contains("FN:Jones" + Environment.NewLine + "END:VCARD", vcf.ToString());
			}
		}

		private static EntityObject Entity(string className, string title)
		{
			EntityObject entity = BusinessManager.InitializeEntity(className);
			entity["Title"] = title;
			return entity;
		}
	}
}
