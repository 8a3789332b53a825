using System.Reflection;
using System.Web.UI.WebControls;
using Commerce.Tests.Part010;
using Mediachase.Commerce.Manager.Apps.Customization.Modules;
using Xunit;

namespace Commerce.Tests.Part007
{
	/// <summary>
	/// The left menu item's edit form opens with the item as the left menu's view configuration holds it.
	/// </summary>
	[Collection("ServiceLocator")]
	public class LeftMenuItemEditTests
	{
		private const BindingFlags Members = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

		[Fact]
		public void AConfiguredItemOpensWithItsTextAndOrder()
		{
			Part012.WebsiteTests.SetApplicationPaths();
			using (new CommerceDatabaseHost("ReadWrite"))
			{
				var edit = CustomerMembershipTests.Dialog<LeftMenuItemEdit>(CustomerMembershipTests.Page("FullId=Markets/MarketList&added=False"));
				typeof(LeftMenuItemEdit).GetMethod("BindXmlItemValues", Members).Invoke(edit, null);
				Assert.Equal("Markets", ((TextBox)typeof(LeftMenuItemEdit).GetField("ItemText", Members).GetValue(edit)).Text);
				Assert.Equal("10", ((TextBox)typeof(LeftMenuItemEdit).GetField("ItemOrder", Members).GetValue(edit)).Text);
			}
		}
	}
}
