/*
 * An HTTP module that sets the site currency to the commerce default whenever a new session
 * starts. Init hooks PostAcquireRequestState, where session state is available, and subscribes its
 * own handler to the public SessionStart event. The request handler raises that event when the
 * session is new, so other subscribers run alongside the currency reset.
 */
using System;
using System.Web;
using Mediachase.Commerce.Core.Managers;
using Mediachase.Commerce.Website;
using log4net;
using LogManager = log4net.LogManager;

namespace EPiServer.Business.Commerce.Welvoria.HttpModules
{
    public class WelvoriaModule : IHttpModule
    {
        private readonly ILog _logger = LogManager.GetLogger(typeof(WelvoriaModule));

        public event EventHandler SessionStart;

        public void Dispose ()
        {
        }

        public void Init (HttpApplication context)
        {
            if (context == null) return;
            context.PostAcquireRequestState += HttpApplication_PostAcquireRequestState;
            SessionStart += HttpApplication_SessionStart;
        }

        private void HttpApplication_PostAcquireRequestState (object sender, EventArgs e)
        {
            // The session is null for requests that have no session state, and those requests are
            // skipped.
            if (HttpContext.Current.Session != null && HttpContext.Current.Session.IsNewSession)
            {
                _logger.Info("New session comes");
                // Init has already subscribed the module's own handler, so the event is not null
                // here once Init has run.
                SessionStart(sender, e);
            }
        }

        private void HttpApplication_SessionStart (object sender, EventArgs e)
        {
            SiteContext.Current.CurrencyCode = CommonSettingsManager.GetDefaultCurrency();
        }
    }
}
