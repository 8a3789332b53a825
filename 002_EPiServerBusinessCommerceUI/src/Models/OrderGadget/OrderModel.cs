/*
 * Data containers for the order gadget: OrderModel pairs the Sales figures, including report data
 * sources, with the gadget's Settings.
 */
using System;
using System.Web;
using Microsoft.Reporting.WebForms;

namespace EPiServer.Business.Commerce.UI.Models.OrderGadget
{
    public class OrderModel
    {
        public Sales Sales { get; set; }

        public Settings Settings { get; set; }
    }

    public class Sales
    {
        public ReportDataSource SalesSource { get; set; }

        public ReportDataSource SalesMonthlySource { get; set; }

        public int NumberOfOrdersToday { get; set; }

        public int NumberOfOrdersThisWeek { get; set; }

        public int NumberOfOrdersThisMonth { get; set; }

        public int NumberOfOrdersThisYear { get; set; }

        public int NumberOfOrdersAll { get; set; }
    }

    public class Settings
    {
        public Settings() { }

        /// <summary>
        /// GadgetId has a private setter, so this constructor is the only way to set it; the
        /// parameterless one leaves it Guid.Empty.
        /// </summary>
        public Settings(Guid gadgetId)
        {
            GadgetId = gadgetId;
        }

        public int UpdateInterval { get; set; }

        public Guid GadgetId { get; private set; }

        public Guid Id { get; set; }
    }
}
