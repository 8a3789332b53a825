using Mediachase.Commerce;
using Mediachase.Commerce.Markets;
using EPiServer.Framework.Localization;
using EPiServer.Globalization;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Markets
{
	/// <summary>
	/// Implements ICurrentMarket by always returning the default market.
	/// </summary>
	[ServiceConfiguration(typeof(ICurrentMarket), Lifecycle = ServiceInstanceScope.Transient)]
	public class CurrentMarketImpl : ICurrentMarket
	{
		private readonly IMarketService _marketService;

        /// <summary>
        /// DI default constructor
        /// </summary>
        public CurrentMarketImpl()
        : this(ServiceLocator.Current.GetInstance<IMarketService>())
        { }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="marketService">The marketService.</param>
		public CurrentMarketImpl(IMarketService marketService)
		{
			this._marketService = marketService;
		}

		/// <summary>
		/// Returns the default market as the current market for the visitor.
		/// </summary>
		/// <returns></returns>
		public IMarket GetCurrentMarket()
		{
            // Every call asks the service afresh for MarketId.Default; no choice made through
            // SetCurrentMarket is read, so every visitor gets the same market.
            return _marketService.GetMarket(MarketId.Default);
		}

		/// <summary>
		/// Stores nothing, so a later GetCurrentMarket still returns the default market.
		/// </summary>
		public void SetCurrentMarket(MarketId marketId)
		{
		}
	}
}
