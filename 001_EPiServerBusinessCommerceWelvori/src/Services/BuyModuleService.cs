using System.ServiceModel.Activation;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
	/// <summary>
	/// Buy module service
	/// </summary>
	[AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
	public class BuyModuleService : ServiceBase, IBuyModuleService
	{
		/// <summary>
		/// Gets the buy module information.
		/// </summary>
		/// <param name="productCode">The product code.</param>
		/// <param name="languageCode">The language code.</param>
		/// <returns>The right buy module instance.</returns>
		public BuyModuleItemResult GetBuyModuleInformation(string productCode, string languageCode)
		{
			// Each call builds a new controller, so no state is kept between requests.
			return new BuyModuleController().GetBuyModuleInformation(productCode, languageCode);
		}
	}
}
