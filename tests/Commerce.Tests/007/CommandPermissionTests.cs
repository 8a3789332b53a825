using System;
using System.Collections.Generic;
using System.Security.Principal;
using EPiServer.DataAbstraction;
using EPiServer.Framework.Initialization;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Orders;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// A command whose configuration names permissions is enabled only for a principal that holds
	/// all of them, as the back office's command handler base asks the host's permission service.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CommandPermissionTests : IDisposable
	{
		private readonly InitializationEngine _engine;
		private readonly IPrincipal _previous = PrincipalInfo.CurrentPrincipal;

		public CommandPermissionTests()
		{
			_engine = new InitializationEngine(new[] { typeof(PermissionService).Assembly });
			_engine.Initialize();
			ServiceLocator.Current.GetInstance<PermissionRepository>().SavePermissionsAsync(OrdersPermissions.OrderView, new[] { new SecurityEntity("OrderClerks", SecurityEntityType.Role) }).Wait();
			PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("anna"), new[] { "OrderClerks" });
		}

		public void Dispose()
		{
			PrincipalInfo.CurrentPrincipal = _previous;
			_engine.Uninitialize();
		}

		private static bool IsEnabled(string permissions)
		{
			ICommandEnableHandler handler = (ICommandEnableHandler)AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common.CommandHandlerBase, Mediachase.Commerce.Manager");
			Dictionary<string, string> args = new Dictionary<string, string>();
			if (permissions != null)
				args.Add("permissions", permissions);
			return handler.IsEnable(null, new CommandParameters("Edit", args));
		}

		[Fact]
		public void CommandIsEnabledOnlyWithEveryPermissionItNames()
		{
			Assert.True(IsEnabled(null));
			Assert.True(IsEnabled("order:mng:view"));
			Assert.False(IsEnabled("order:mng:view, order:mng:delete"));
			Assert.False(IsEnabled("no:such:permission"));

			PrincipalInfo.CurrentPrincipal = new GenericPrincipal(new GenericIdentity("bob"), new string[0]);
			Assert.False(IsEnabled("order:mng:view"));
		}
	}
}
