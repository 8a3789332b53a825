/*
 * Edit control for one market, which keeps a working MarketImpl in session between requests and
 * passes it to an EditViewControl as source and destination. On a first load without Callback=yes
 * in the query, a fresh copy is built and stored; postbacks and callbacks reuse the session copy,
 * rebuilding it if it is gone. When cmd is COPY, the destination is an empty market while the
 * source is the stored market being copied. Saving lets the view control fill and commit the
 * destination, and the session entry is removed afterwards whether or not the save succeeded.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using EPiServer.Security;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Markets;
using Mediachase.Commerce.Security;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Common;

namespace Mediachase.Commerce.Manager.Markets.Market
{
	public class MarketEdit : BaseUserControl
	{
		const string _MarketIdString = "MarketId";
		const string _MarketSourceString = "MarketSrc";
		const string _MarketDestinationString = "MarketDest";

		const string _MarketEditSessionKey = "CALRETEC.Market.Edit";

		protected EditViewControl ViewControl;
		protected SaveControl EditSaveControl;

		public string MarketId
		{
			// An empty value makes LoadContext skip loading entirely, and the save handler then
			// starts from an empty market.
			get { return ManagementHelper.GetValueFromQueryString(_MarketIdString, String.Empty); }
		}

		public bool NeedCopy
		{
			get
			{
				bool retVal = false;
				// True only when cmd equals COPY ignoring case; a missing cmd gives false.
				if (Parameters["cmd"] != null)
					retVal = (String.Compare(Parameters["cmd"].ToString(), "COPY", StringComparison.InvariantCultureIgnoreCase) == 0);

				return retVal;
			}
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			LoadContext();
			CheckPermissions();
			if (!IsPostBack)
			{
				DataBind();
			}
		}

		private void CheckPermissions()
		{
			// Users who can neither edit nor create but can view get a form without save or cancel
			// buttons; users with none of these permissions keep the buttons.
			if (!PrincipalInfo.Current.IsAnyPermitted(x => new[] { x.Markets.Edit, x.Markets.Create }))
			{
				if (PrincipalInfo.Current.IsPermitted(x => x.Markets.View))
				{
					EditSaveControl.ShowSaveChangesButton = false;
					EditSaveControl.ShowCancelButton = false;
				}
			}
		}

		private MarketImpl LoadFresh()
		{
			MarketImpl market = null;
			// When copying, the working market starts empty so saving creates a new market instead
			// of overwriting the one named in the query.
			if (MarketId != String.Empty && NeedCopy)
			{
				market = new MarketImpl(String.Empty);
			}
			else
			{
				market = new MarketImpl(ServiceLocator.Current.GetInstance<IMarketService>().GetMarket(MarketId));
			}
			// Stored so later postbacks and the save handler work on this same instance.
			Session[_MarketEditSessionKey] = market;

			return market;
		}

		private void LoadContext()
		{
			if (MarketId != String.Empty)
			{
				MarketImpl market = null;

				// A callback request is handled like a postback, keeping the in-progress session
				// copy instead of reloading from the service.
				if (!IsPostBack && !Request.QueryString.ToString().Contains("Callback=yes"))
				{
					market = LoadFresh();
				}
				else
				{
					market = (MarketImpl)Session[_MarketEditSessionKey];
					if (market == null)
						market = LoadFresh();
				}

				IDictionary dict = new ListDictionary();
				// When copying, the view shows values from the stored original while edits go to
				// the empty destination.
				if (MarketId != String.Empty && NeedCopy)
				{
					IMarket originalMarket = ServiceLocator.Current.GetInstance<IMarketService>().GetMarket(MarketId);
					dict.Add(_MarketSourceString, originalMarket);
				}
				else
				{
					dict.Add(_MarketSourceString, market);
				}

				dict.Add(_MarketDestinationString, market);

				ViewControl.LoadContext(dict);
			}
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			// Without this subscription, pressing save has no effect on the market.
			EditSaveControl.SaveChanges += new EventHandler<SaveControl.SaveEventArgs>(EditSaveControl_SaveChanges);
		}

		private void EditSaveControl_SaveChanges(object sender, SaveControl.SaveEventArgs e)
		{
			// Setting RunScript to false tells the save control this save did not complete, here
			// and when saving throws.
			if (!Page.IsValid)
			{
				e.RunScript = false;
				return;
			}

			try
			{
				// Rebuilds the destination when the session copy is missing, by the same copy
				// rules as LoadFresh; with no MarketId the destination is always a fresh empty
				// market, even if a session copy exists.
				MarketImpl market = (MarketImpl)Session[_MarketEditSessionKey];
				if (market == null && MarketId != String.Empty)
				{
					if (NeedCopy)
					{
						market = new MarketImpl(String.Empty);
					}
					else
					{
						market = new MarketImpl(ServiceLocator.Current.GetInstance<IMarketService>().GetMarket(MarketId));
					}
				}
				else if (market == null && MarketId == String.Empty)
				{
					market = new MarketImpl(MarketId);
				}
				else if (MarketId == String.Empty)
					market = new MarketImpl(String.Empty);

				IDictionary dict = new ListDictionary();
				dict.Add(_MarketDestinationString, market);

				ViewControl.SaveChanges(dict);

				// Reads back the destination, which SaveChanges may have replaced in the
				// dictionary, before the commit.
				market = (MarketImpl)dict[_MarketDestinationString];
				ViewControl.CommitChanges(dict);
			}
			catch (Exception ex)
			{
				e.RunScript = false;
				DisplayErrorMessage(ex.Message);
			}
			finally
			{
				// Clearing the session in finally makes the next edit start from fresh data even
				// after a failed save.
				Session.Remove(_MarketEditSessionKey);
			}
		}
	}
}
