using System;
using System.Linq;
using System.Web;
using System.Threading;
using Mediachase.Commerce.Shared;
using System.Collections.Specialized;
using Mediachase.Commerce;

namespace Mediachase.Commerce.Website
{
	/// <summary>
	/// This object represents the context of user clicks or page locations.
	/// </summary>
	public class SiteContext
	{
		private SiteContext()
		{
		}

		private static readonly object _lockObject = new object();

		/// <summary>
		/// Gets the current client context.
		/// </summary>
		/// <value></value>
		/// <returns>The current context that has information about the site where the user is currently navigating.</returns>
		public static SiteContext Current
		{
			get
			{
				// Outside a request there is nowhere to keep per-request state, so each call
				// returns a fresh, unshared instance.
				HttpContext context = HttpContext.Current;

				if (context == null)
					return new SiteContext();

				if (context.Items[SITECONTEXT] == null)
				{
					// The second null check inside the lock stops two threads that passed the
					// first check from both creating an instance.
					lock (_lockObject)
					{
						if (context.Items[SITECONTEXT] == null)
						{
							SiteContext item = new SiteContext();

							// A key present with a null value must be overwritten, because Add
							// would throw on a duplicate key.
							if (!context.Items.Contains(SITECONTEXT))
								context.Items.Add(SITECONTEXT, item);
							else
								context.Items[SITECONTEXT] = item;
						}
					}
				}

				return (SiteContext)context.Items[SITECONTEXT];
			}
		}

		private Currency _Currency = String.Empty;

		/// <summary>
		/// Gets or sets the currency to use for the current site context.
		/// </summary>
		/// <value>The currency.</value>
		public Currency Currency
		{
			get
			{
				// The currency is resolved once per instance: from the first value of the cookie
				// if it exists, otherwise from the formatter default.
				if (String.IsNullOrEmpty(_Currency))
				{
					NameValueCollection cookiesCol = CommonHelper.GetCookie(CURRENCYCOOKIE);
					if (cookiesCol != null && cookiesCol.Count > 0)
					{
						_Currency = cookiesCol[0];
					}
					else
					{
						_Currency = CurrencyFormatter.CurrentCurrency();
					}
				}

				return _Currency;
			}
			set
			{
				// The setter always rewrites the cookie with a 30-day expiry, so the choice
				// carries over to later requests.
				_Currency = value;
				// Save to cookie
				CommonHelper.SetCookie(CURRENCYCOOKIE, value.CurrencyCode, DateTime.Now.AddDays(30));
			}
		}

		[Obsolete("Use the Currency member instead.")]
		public string CurrencyCode
		{
			get { return (string)Currency; }
			set { Currency = new Currency(value); }
		}

		private Guid _SiteId;

		public Guid SiteId
		{
			get { return _SiteId; }
			set { _SiteId = value; }
		}

		/// <summary>
		/// Gets or sets the application path.
		/// </summary>
		/// <value>The application path.</value>
		public string AppPath
		{
			get { return _appPath; }
			set { _appPath = value; }
		}
		private string _appPath;

		/// <summary>
		/// Gets or sets the name of the language.
		/// </summary>
		/// <value>The name of the language.</value>
		public string LanguageName
		{
			// The thread culture is read only while no language has been set or cached, and
			// "en-US" is used only if the culture name is empty too.
			get
			{
				// Try to find language in SiteContext
				if (!string.IsNullOrEmpty(_languageName))
					return _languageName;

				// Try to find language within Thread
				if (string.IsNullOrEmpty(_languageName))
					_languageName = Thread.CurrentThread.CurrentCulture.Name;

				// If found nothing return default - en-US
				if (string.IsNullOrEmpty(_languageName))
					_languageName = "en-US";

				return _languageName;
			}
			set
			{
				_languageName = value;
			}
		}
		private string _languageName;

		/// <summary>
		/// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
		/// </returns>
		public override string ToString()
		{
			return string.Format("{0} - {1} - {2}", AppPath, LanguageName, SiteId.ToString());
		}

		public static string SITECONTEXT = "Mediachase.SiteContext";
		public static string CURRENCYCOOKIE = "currencyCode";
	}
}
