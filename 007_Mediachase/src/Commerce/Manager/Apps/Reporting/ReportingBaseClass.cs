/*
 * Supplies the report controls with the server's current UTC offset in whole hours, in two forms.
 */
using Mediachase.Commerce.Core.Dto;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace Mediachase.Commerce.Manager.Apps.Reporting
    {
    /// <summary>
    /// Summary description for ReportingBaseClass
    /// </summary>
    public class ReportingBaseClass : System.Web.UI.UserControl
        {
        protected void GetDaylightSavingsOffsets(out int offset_dt, out int offset_st)
            {
            DateTimeOffset offset = new DateTimeOffset(DateTime.Now);
            offset_dt = Convert.ToInt32(offset.Offset.TotalHours);
            // Under daylight saving at UTC+2, dt is 2 and st is 1; outside daylight saving both
            // equal the current offset.
            offset_st = (DateTime.Now.IsDaylightSavingTime()) ? offset_dt - 1 : offset_dt;
            }
        }
    }
