/*
 * Grid cell template that shows the name of the warehouse a line item ships from. The list sets
 * DataItem, then DataBind resolves the warehouse through the repository by the item's warehouse
 * code and writes its name into the label, or leaves it empty.
 */
using System;
using System.Data;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Inventory;
using Mediachase.Commerce.Orders;

namespace Mediachase.Commerce.Manager.Apps.Order.GridTemplates
{
    public class LineItemFulfillmentWarehouseTemplate : BaseUserControl, ICalretecListViewTemplate
    {
        private object _DataItem = null;

        protected Label label1;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        public override void DataBind()
        {
            base.DataBind();

            // A data item that is not a LineItem, or is null, skips the lookup and yields an empty
            // label.
            var lineItemItem = DataItem as LineItem;
            IWarehouse warehouse = null;
            if (lineItemItem != null)
            {
                warehouse = ServiceLocator.Current.GetInstance<IWarehouseRepository>().Get(lineItemItem.WarehouseCode);
            }
            // An empty string is also shown when the repository returns no warehouse for the code.
            label1.Text = warehouse != null ? warehouse.Name : string.Empty;
        }

        #region ICalretecListViewTemplate Members

        /// <summary>
        /// Gets or sets the data item.
        /// </summary>
        /// <value>The data item.</value>
        public object DataItem
        {
            get { return _DataItem; }
            set { _DataItem = value; }
        }

        #endregion

        /// <summary>
        /// Gets a safe value from data row.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="row">The row.</param>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        private T GetSafeValueFromDataRow<T>(DataRowView row, string key, T defaultValue)
        {
            // Falls back to defaultValue only when the row's table lacks the column; a present
            // column's value is cast straight to T.
            object result = defaultValue;

            if (row.Row.Table.Columns.Contains(key))
            {
                result = (T)row[key];
            }

            return (T)result;
        }
    }
}
