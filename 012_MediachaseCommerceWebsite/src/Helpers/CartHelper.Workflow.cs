using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Website.Helpers
{
	public partial class CartHelper
	{
		/// <summary>
		/// Runs the order workflow with the name on the cart; the caller saves the cart.
		/// </summary>
		/// <param name="name">The workflow name, such as "CartValidate".</param>
		public void RunWorkflow(string name)
		{
			OrderGroupWorkflowManager.RunWorkflow(Cart, name);
		}

		/// <summary>
		/// Validates the cart through the cart-validate workflow, which takes out lines that can no longer be
		/// bought and brings prices and totals up to date; the caller saves the cart.
		/// </summary>
		public void Validate()
		{
			RunWorkflow(OrderGroupWorkflowManager.CartValidateWorkflowName);
		}
	}
}
