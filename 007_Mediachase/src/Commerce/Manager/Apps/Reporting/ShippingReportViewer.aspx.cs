/*
 * Renders a shipment report for the shipments named in the "Ids" request value, using a report
 * definition chosen by the "ReportFileName" query value. The ids are parsed into ShipmentInfo
 * entries and each is resolved to a shipment through its purchase order. GetDataSource then writes
 * one row per line item into a PickListDataSet table. The report path must resolve inside the
 * page's Reports folder, otherwise a 404 HttpException is thrown. Binding happens only on the
 * first request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using Mediachase.Commerce.Orders;
using Mediachase.Ibn.Web.UI;
using Mediachase.Web.Console.Reporting.DataSources;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Storage;

namespace Mediachase.Commerce.Manager.Apps.Reporting
{
    public partial class ShippingReportViewer : System.Web.UI.UserControl
    {
        #region ReportFileName
        /// <summary>
        /// Gets the name of the report file.
        /// </summary>
        /// <value>The name of the report file.</value>
        public string ReportFileName
        {
            // Read from the query string once and kept in _reportFileName; an empty result is read
            // again on every get, since the emptiness check runs each time.
            get
            {
                string val = _reportFileName;
                if (string.IsNullOrEmpty(val))
                {
                    val = ManagementHelper.GetValueFromQueryString("ReportFileName", string.Empty);
                    _reportFileName = val;
                }
                return val;
            }
        }
        string _reportFileName = null;
        #endregion

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                BindReport();
            }
        }

        private void BindReport()
        {
            // The data source name must match the data set name used by the report definition.
            Microsoft.Reporting.WebForms.ReportDataSource datasource = new Microsoft.Reporting.WebForms.ReportDataSource();
            datasource.Name = "PickListDataSet_Shipments";
            datasource.Value = GetDataSource().Shipments;
            MyReportViewer.LocalReport.DataSources.Clear();
            MyReportViewer.LocalReport.DataSources.Add(datasource);
            MyReportViewer.LocalReport.ReportPath = GetReportPath(ReportFileName);
            // Sets the viewer's CSS display to "table".
            MyReportViewer.Style.Add(HtmlTextWriterStyle.Display, "table");
            MyReportViewer.DataBind();
        }

        private string GetReportPath(string fileName)
        {
            // The trailing separator makes the prefix test match whole folder names, so a path
            // such as "ReportsOld\x.rdlc" does not count as inside "Reports".
            string baseDir = Path.GetFullPath(MapPath("Reports")).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(Path.Combine(baseDir, fileName ?? String.Empty));
            // Example: "Shipping.rdlc" resolves under Reports and is returned, and "..\x.rdlc"
            // resolves outside and throws. A null or empty name resolves to the folder itself and
            // also throws.
            if (!fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase) || fullPath.Length == baseDir.Length)
            {
                throw new HttpException(404, "Report file not found.");
            }
            return fullPath;
        }

        private IEnumerable<ShipmentInfo> ShipmentsInfo
        {
            get
            {
                // Request["Ids"] looks in the query string, form, cookies and server variables;
                // with no value the list is empty.
                if (Request["Ids"] == null)
                {
                    return new ShipmentInfo[] { };
                }
                // Entries are separated by ';' with empty ones dropped; the Select is lazy, so a
                // malformed entry throws only when GetDataSource enumerates it.
                return Request["Ids"].Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries).
                    Select(x => ShipmentInfo.Parse(x));
            }
        }

        private PickListDataSet GetDataSource()
        {
            PickListDataSet ds = new PickListDataSet();

            foreach (var shipmentInfo in ShipmentsInfo)
            {
                // Shipments whose order or id can't be found are skipped without a row.
                var shipment = GetShipmentByShipmentInfo(shipmentInfo);
                if (shipment == null)
                {
                    continue;
                }
                // A shipment's parent is its order form, and that form's parent is the purchase
                // order; the billing address is the order address named by the form's
                // BillingAddressId.
                var purchaseOrder = shipment.Parent.Parent as PurchaseOrder;
                var parentOrderForm = shipment.Parent;
                var billingAddress = purchaseOrder.OrderAddresses.ToArray().FirstOrDefault(x => x.Name == parentOrderForm.BillingAddressId);
                if (shipment != null)
                {
                    // Each line item of the shipment yields one row, and its quantity is the
                    // amount this shipment carries, from Shipment.GetLineItemQuantity.
                    foreach (LineItem item in Shipment.GetClonedLineItemsForShipment(shipment).ToArray())
                    {
                        // Find shipping address
                        OrderAddress shippingAddress = purchaseOrder.OrderAddresses.ToArray().FirstOrDefault(x => x.Name == shipment.ShippingAddressId);

                        DataRow SPLrow = ds.Tables[0].NewRow();

                        // Fill data
                        SPLrow["ShipmentId"] = shipment.ShipmentId;
                        SPLrow["CustomerName"] = shipment.Parent.Parent.CustomerName;
                        SPLrow["CatalogEntryId"] = item.Code;
                        SPLrow["DisplayName"] = item.DisplayName;
                        SPLrow["Quantity"] = Shipment.GetLineItemQuantity(shipment, item.LineItemId);
                        SPLrow["ShippingAddress"] = OrderAddressHelper.GetAddressString(shippingAddress);
                        SPLrow["BillingAddress"] = OrderAddressHelper.GetAddressString(billingAddress);
                        SPLrow["OrderTrackingNumber"] = purchaseOrder.TrackingNumber;
                        // The order date is converted to server local time and stored as text in
                        // the current culture's format.
                        SPLrow["OrderDate"] = purchaseOrder.Created.ToLocalTime().ToString();
                        SPLrow["PlacedPrice"] = item.PlacedPrice;
                        // The shipment total is the shipping subtotal minus the shipping discount;
                        // the overall total is the shipment's SubTotal.
                        SPLrow["ShipmentTotal"] = shipment.ShippingSubTotal - shipment.ShippingDiscountAmount;
                        SPLrow["OverallTotal"] = shipment.SubTotal;

                        ds.Tables[0].Rows.Add(SPLrow);
                    }
                }
            }

            return ds;
        }

        private Shipment GetShipmentByShipmentInfo(ShipmentInfo shipmentInfo)
        {
            Shipment result = null;
            // Only the first order form of the purchase order is searched; a missing order gives
            // null.
            PurchaseOrder purchase = OrderContext.Current.Get<PurchaseOrder>(shipmentInfo.PurchaseOrderId);
            if(purchase != null)
            {
                result = purchase.OrderForms[0].Shipments.ToArray().FirstOrDefault(x => x.ShipmentId == shipmentInfo.ShipmentId);
            }

            return result;
        }
        
        
        /// <summary>
        /// Identifies one shipment in the "Ids" list by order, shipment and customer.
        /// </summary>
        class ShipmentInfo
        {
            public int ShipmentId { get; set; }
            public int PurchaseOrderId { get; set; }

            public Guid CustomerId { get; set; }

            /// <summary>
            /// Expects "orderId::shipmentId::customerGuid", so "12::34::" followed by a GUID gives
            /// PurchaseOrderId 12 and ShipmentId 34. Fewer than three parts throws
            /// IndexOutOfRangeException, and a non-numeric id or malformed GUID throws
            /// FormatException.
            /// </summary>
            public static ShipmentInfo Parse(string info)
            {
                ShipmentInfo shipmentInfo = new ShipmentInfo();
                var parts = info.Split(new string[] { "::" }, StringSplitOptions.None);
                shipmentInfo.ShipmentId = Convert.ToInt32(parts[1]);
                shipmentInfo.PurchaseOrderId = Convert.ToInt32(parts[0]);
                shipmentInfo.CustomerId = new Guid(parts[2]);

                return shipmentInfo;
            }
        }
    }
}
