using EPiServer.ServiceLocation;
using Mediachase.Commerce.Marketing;

#pragma warning disable 618 // the legacy promotion system the storefront still runs on
namespace Mediachase.Commerce.Website.Helpers
{
	/// <summary>
	/// Evaluates the promotions of the legacy marketing system for the store web site, in the visitor's current
	/// market and marketing context.
	/// </summary>
	public class PromotionHelper
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PromotionHelper"/> class, with an empty promotion context for
		/// the current market.
		/// </summary>
		public PromotionHelper()
		{
			PromotionContext = new PromotionContext(ServiceLocator.Current.GetInstance<ICurrentMarket>().GetCurrentMarket().MarketId);
		}

		/// <summary>
		/// Gets or sets the promotion context evaluated.
		/// </summary>
		public PromotionContext PromotionContext { get; set; }

		/// <summary>
		/// Adds the promotions that pass the filter and apply to the context's target entries to its result.
		/// </summary>
		/// <param name="filter">The filter.</param>
		public void Eval(PromotionFilter filter)
		{
			MarketingContext.Current.EvaluatePromotions(PromotionContext, filter);
		}
	}
}
