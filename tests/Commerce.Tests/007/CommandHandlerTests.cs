using System.Collections.Generic;
using System.IO;
using System.Web;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Common;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// Command handlers as 008's command handling starts them: created by the type name of the
	/// command configuration and invoked (or asked whether they are enabled) with the command's
	/// parameters.
	/// </summary>
	[Collection("ServiceLocator")]
	public class CommandHandlerTests
	{
		private const string Assembly = ", Mediachase.Commerce.Manager";

		private static void Request(string query)
		{
			// Under Mono a config section first read after System.Web has started comes back null, so
			// the commerce security section is read before a request is made up.
			_ = Mediachase.Commerce.Security.Configuration.SecurityConfigurationSection.Instance;
			HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/Apps/Shell/Pages/ContentFrame.aspx", query), new HttpResponse(new StringWriter()));
		}

		private static CommandParameters Parameters(params string[] pairs)
		{
			Dictionary<string, string> args = new Dictionary<string, string>();
			for (int i = 0; i < pairs.Length; i += 2)
				args.Add(pairs[i], pairs[i + 1]);
			return new CommandParameters("cmd", args);
		}

		[Fact]
		public void HandlerNamedInTheConfigurationAsksTheListToBindAgain()
		{
			Request("_a=Customer&_v=Contact-List");
			Assert.False(CHelper.NeedToDataBind());
			ICommand handler = (ICommand)AssemblyUtil.LoadObject("Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers.NeedToDataBindHandler" + Assembly);
			handler.Invoke(null, Parameters());
			Assert.True(CHelper.NeedToDataBind());

			((ICommand)AssemblyUtil.LoadObject("Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers.NeedToBindGridHandler" + Assembly)).Invoke(null, Parameters());
			Assert.True(CHelper.NeedToBindGrid());
			Assert.Equal("Contact-List", ManagementHelper.GetViewIdFromQueryString());
			Assert.Equal("Customer", ManagementHelper.GetAppIdFromQueryString());
		}

		[Fact]
		public void UndoPageIsEnabledOnlyForAPageChangedAtTheUsersLevel()
		{
			ICommandEnableHandler handler = (ICommandEnableHandler)AssemblyUtil.LoadObject("Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers.UndoPageEnableHandler" + Assembly);

			Request("ClassName=Principal&ObjectId=5");
			Assert.True(handler.IsEnable(null, Parameters("CustomPageNormalization_CreatedLevel", "0", "CustomPageNormalization_ModifiedLevel", "2")));
			Assert.False(handler.IsEnable(null, Parameters("CustomPageNormalization_CreatedLevel", "2", "CustomPageNormalization_ModifiedLevel", "2")));

			Request("");
			Assert.False(handler.IsEnable(null, Parameters("CustomPageNormalization_CreatedLevel", "0", "CustomPageNormalization_ModifiedLevel", "2")));
		}

		[Fact]
		public void SelectedItemsComeFromTheGridRowOrTheGridSelection()
		{
			Request("");
			Assert.Equal(new[] { "7::Main" }, CommandHandlerHelper.GetCalretecListViewSelectedItems(Parameters("GridCommand", "true", "primaryKeyId", "7::Main"), null));
			Assert.Equal(new[] { "12", "34" }, CommandHandlerHelper.GetCalretecListViewSelectedItems(Parameters("GridId", "lv", "GridSelectedItems", "12;34;"), null));
			Assert.True(ManagementHelper.GetBindGridFlag("lv"));

			Assert.Equal(new[] { "read", "", "write" }, CommandHandlerHelper.GetSecurityPermissionsFromCommandParameters(Parameters("permissions", "read, ,write")));
			Assert.Null(CommandHandlerHelper.GetSecurityPermissionsFromCommandParameters(Parameters()));
			Assert.Equal(5, CommandHandlerHelper.GetValueFromCommandParameter(Parameters("n", "5"), "n", 0));
			Assert.Equal(3, CommandHandlerHelper.GetValueFromCommandParameter(Parameters("n", ""), "n", 3));
		}
	}
}
