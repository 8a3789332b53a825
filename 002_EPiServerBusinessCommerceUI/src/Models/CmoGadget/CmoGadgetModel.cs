/*
 * Plain data classes for the gadget listing commerce monitors: MonitorData describes one row and
 * ViewData carries the list of rows.
 */
using System;
using System.Web;
using System.Web.Security;
using EPiServer.Core;
using EPiServer.DataAccess;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Security;
using System.Collections.Generic;
using EPiServer.Cms.Shell;
using EPiServer.Shell;
using EPiServer.Web;
using EPiServer.Personalization;
using EPiServer.Personalization.VisitorGroups;

using EPiServer.Business.Commerce.ContentProviders;

namespace EPiServer.Business.Commerce.UI.Models.CmoGadget
{
    public class MonitorData
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public CommerceMonitorType Type { get; set; }

        public string ApplicationKey { get; set; }

        public string Url { get; set; }

        /// <summary>
        /// IsSelected and IsCategory are independent flags; nothing here sets or relates them.
        /// </summary>
        public bool IsSelected { get; set; }

        public bool IsCategory { get; set; }

    }

    /// <summary>
    /// The row list is not created here, so TableRows is null until assigned.
    /// </summary>
    public sealed class ViewData
    {
        public List<MonitorData> TableRows { get; set; }
    }
}
