using System;
using System.IO;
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
	}
}
