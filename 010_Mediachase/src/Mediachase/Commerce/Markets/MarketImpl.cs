using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Mediachase.Commerce.Markets
{
	/// <summary>
	/// Mutable market; the three lists are edited through the ...Collection properties and read
	/// through the IEnumerable ones.
	/// </summary>
	public class MarketImpl : IMarket
	{
		private readonly List<CultureInfo> _languages;
		private readonly List<Currency> _currencies;
		private readonly List<string> _countries;

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="MarketImpl"/> class.
		/// </summary>
		/// <param name="marketId">The market id.</param>
		public MarketImpl(MarketId marketId)
		{
			MarketId = marketId;
	
			// Lists start empty rather than null, so the read-only views can be enumerated at
			// once.
			_languages = new List<CultureInfo>();
			_currencies = new List<Currency>();
			_countries = new List<string>();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MarketImpl"/> class.
		/// </summary>
		/// <param name="market">The market.</param>
		public MarketImpl(IMarket market)
		{
			// Scalar values are copied as they stand, including DefaultLanguage and
			// DefaultCurrency.
			MarketId = market.MarketId;
			IsEnabled = market.IsEnabled;
			PricesIncludeTax = market.PricesIncludeTax;
			MarketName = market.MarketName;
			MarketDescription = market.MarketDescription;
			DefaultLanguage = market.DefaultLanguage;
			DefaultCurrency = market.DefaultCurrency;

			//Clone languages, currencies and countries collections
			_languages = market.Languages.ToList();
			// ToList builds new lists, so adding to or removing from this copy leaves the source
			// market's collections unchanged; the elements themselves are shared.
			_currencies = market.Currencies.ToList();
			_countries = market.Countries.ToList();
		}

		#endregion

		#region IMarket Members

		/// <summary>
		/// Set only in the constructors; a copy keeps the source's id.
		/// </summary>
		public MarketId MarketId { get; }


		public bool IsEnabled { get; set; }

		public string MarketName { get; set; }

		public string MarketDescription { get; set; }


		public CultureInfo DefaultLanguage { get; set; }
		/// <summary>
		/// Returns the same list as LanguagesCollection, so changes made there show up here.
		/// </summary>
		public IEnumerable<CultureInfo> Languages
		{
			get
			{
				return _languages;
			}
		}

		public Currency DefaultCurrency { get; set; }
		public IEnumerable<Currency> Currencies
		{
			get
			{
				return _currencies;
			}
		}

		public IEnumerable<string> Countries
		{
			get
			{
				return _countries;
			}
		}

		/// <summary>
		/// Returns all languages supported by this market as a modifiable list.
		/// </summary>
		/// <value>The language collection.</value>
		public ICollection<CultureInfo> LanguagesCollection { get { return _languages; } }

		/// <summary>
		/// Returns a modifiable list containing all currencies supported by this market
		/// </summary>
		/// <value>The currency collection.</value>
		public ICollection<Currency> CurrenciesCollection { get { return _currencies; } }

		/// <summary>
		/// Gets all the countries supported by this market, as a modifiable list.
		/// </summary>
		/// <value>The countries collection.</value>
		public ICollection<string> CountriesCollection { get { return _countries; } }

		public bool PricesIncludeTax { get; set; }

		#endregion
	}
}
