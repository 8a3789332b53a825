/*
 * Code-behind for a user control that exposes an EditViewControl field for its markup to bind and
 * does no work of its own when the page loads.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Manager.Core.Controls;

namespace Mediachase.Commerce.Manager.Apps.Core.Search
{
    public class SearchManager : UserControl
    {
        protected EditViewControl ViewControl;

        protected void Page_Load(object sender, EventArgs e)
        {
        }
    }
}
