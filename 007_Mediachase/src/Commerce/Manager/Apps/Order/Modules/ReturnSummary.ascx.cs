/*
 * Shows one return form of a purchase order for review and saves the return comment and per-line
 * return quantities the user enters. The order, the return form and an optional command name come
 * from the query string, so every property that reads them is evaluated again on each use.
 * BindData runs only on the first request; it fills the labels and, when the form is awaiting
 * completion, a grid row for each line item. SaveButton_Click loads the order again, checks the
 * form status and the edit lock again, copies grid values onto the line items, recalculates the
 * form and closes the frame.
 */
using System;
using System.Data;
using System.Linq;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Extensions;
using Mediachase.Commerce.Manager.Apps_Code.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;
using Mediachase.Commerce.Security;
using EPiServer.Security;

namespace Mediachase.Commerce.Manager.Apps.Order.Modules
{
	// The back office's own Mediachase.Commerce.Manager.Orders namespace would hide the order classes
	using Orders = Mediachase.Commerce.Orders;
	/// <summary>
	///		Summary description for ReturnSummary.
	/// </summary>
	public partial class ReturnSummary : System.Web.UI.UserControl
	{
		protected int OrderFormId
		{
			get 
			{
                // int.Parse throws when the parameter is missing or is not an integer, so the page
                // must be opened with a numeric OrderFormId.
                return int.Parse(Request.QueryString["OrderFormId"]);
			}
		}

		protected int OrderGroupId
		{
			get 
			{
				return int.Parse(Request.QueryString["OrderGroupId"]);
			}
		}

		protected Guid CustomerId
		{
			get 
			{
                return new Guid(Request.QueryString["CustomerId"]);
			}
		}

		protected string CommandName
		{
			get 
			{
				// Returning String.Empty for a missing parameter lets SaveButton_Click test for it
				// with IsNullOrEmpty alone.
				if (Request.QueryString["commandName"] == null)
				{
					return String.Empty;
				}
				else
				{
					return Request.QueryString["commandName"];
				}
			}
		}
		#region Page_Load
		/// <summary>
		/// The info label and Save button are reset on every request so that a lock message from an
		/// earlier postback does not stay. Binding only on the first request keeps the quantities
		/// the user typed, which SaveButton_Click reads from the grid items.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
			InfoLabel.Text = String.Empty;

			this.Page.Form.DefaultButton = this.SaveButton.UniqueID;
			// Cancel closes the frame on the client with script from CommandHandler and saves
			// nothing.
			this.CancelButton.OnClientClick = CommandHandler.GetCloseOpenedFrameScript(this.Page, String.Empty, false, true);

			this.SaveButton.Enabled = true;

			if (!IsPostBack)
			{
				BindData();
			}
		}
		#endregion
		#region BindData
		private void BindData()
		{
			// SaveButton_Click finds grid rows by comparing the first cell's text with LineItemId.
			DataTable table = new DataTable();
			table.Locale = CultureInfo.InvariantCulture;
			table.Columns.Add(new DataColumn("LineItemId", typeof(Int32)));
			table.Columns.Add(new DataColumn("Code", typeof(String)));
			table.Columns.Add(new DataColumn("DisplayName", typeof(String)));
			table.Columns.Add(new DataColumn("Quantity", typeof(Decimal)));
			table.Columns.Add(new DataColumn("ReturnQuantity", typeof(Decimal)));

			Orders.PurchaseOrder po = Orders.OrderContext.Current.Get<Orders.PurchaseOrder>(OrderGroupId);
			// This lookup only feeds the RMA label. The null-conditional operators leave both
			// labels empty when the order or the form is not found.
			var returnForm = po?.ReturnOrderForms.ToArray().FirstOrDefault(x => x.OrderFormId == OrderFormId);

			this.ReturnIdLabel.Text = returnForm?.RMANumber;
			this.OrderIdLabel.Text = po?.TrackingNumber;


			// When the order is not found the grid is not bound at all.
			if (po != null)
			{
				this.CustomerLabel.Text = po.GetHtmlEncodedCustomerName();

				foreach (OrderForm orderForm in po.ReturnOrderForms)
				{
					if (orderForm.OrderFormId == OrderFormId)
					{
						// A form that is not awaiting completion adds no rows, so an empty table
						// is bound and the comment box stays empty.
						if (ReturnFormStatusManager.IsAwaitingCompletable(orderForm))
						{
							// Add it to return
							this.CommentsText.Text = orderForm.ReturnComment;

							foreach (LineItem lineItem in orderForm.LineItems)
							{
								// Add every item as returnable
								DataRow row = table.NewRow();

								row["LineItemId"] = lineItem.LineItemId;
								row["Code"] = lineItem.Code;
								row["DisplayName"] = lineItem.DisplayName;
								row["Quantity"] = lineItem.Quantity;
								row["ReturnQuantity"] = lineItem.ReturnQuantity;

								table.Rows.Add(row);
							}

							// The current user's contact id is compared with the lock holder
							// returned by IsPurchaseOrderInEditMode.
							Guid customerId = PrincipalInfo.CurrentPrincipal.GetContactId();
							Guid? editingCustomerId;

							// Verify edit mode lock
							if (OrderHelper.IsPurchaseOrderInEditMode(orderForm.OrderGroupId, out editingCustomerId))
							{
								// If this order is in edit mode. Then it should be selected for editing.
								// Otherwise show a status message and require cancel action
								if (!(editingCustomerId.HasValue && editingCustomerId.Value == customerId))
								{
									// Reached when the lock belongs to someone else or has no
									// holder id. The rows are still shown but Save is disabled.
									this.InfoLabel.Text = "The order is locked";
									this.InfoLabel.Visible = true;
									this.SaveButton.Enabled = false;
								}
							}
							// Form ids are matched exactly, so the loop stops at the first form
							// with this id.
							break;
						}
					}
				}

				// Bind data grid
				this.MainGrid.DataSource = table;
				this.MainGrid.DataBind();
			}
		}
		#endregion

		#region Event handlers
		/// <summary>
		/// Page.Validate runs ReturnQuantytyTextValidator_ServerValidate, so unparsable quantities
		/// stop the save here before the order is touched.
		/// </summary>
		protected void SaveButton_Click(object sender, EventArgs e)
		{
            Page.Validate();
            if (!Page.IsValid)
                return;

			// Save return info
			Orders.PurchaseOrder po = OrderHelper.GetPurchaseOrderById(OrderGroupId);
			if (po != null)
			{
				foreach (OrderForm orderForm in po.ReturnOrderForms)
				{
					if (orderForm.OrderFormId == OrderFormId)
					{
						// The status and lock are checked again because either may have changed
						// since the page was shown.
						if (ReturnFormStatusManager.IsAwaitingCompletable(orderForm))
						{
							// Check if the order is locked
							Guid customerId = PrincipalInfo.CurrentPrincipal.GetContactId();
							Guid? editingCustomerId;

							// Verify edit mode lock
							if (OrderHelper.IsPurchaseOrderInEditMode(orderForm.OrderGroupId, out editingCustomerId))
							{
								// If this order is in edit mode. Then it should be selected for editing.
								// Otherwise show a status message and require cancel action
								if (!(editingCustomerId.HasValue && editingCustomerId.Value == customerId))
								{
									this.InfoLabel.Text = "The order is locked";
									this.InfoLabel.Visible = true;
									this.SaveButton.Enabled = false;
									// Returning here saves nothing and leaves the frame open with
									// the lock message.
									return;
								}
							}

							orderForm.ReturnComment = this.CommentsText.Text;

							foreach (LineItem lineItem in orderForm.LineItems)
							{
								int lineItemId = lineItem.LineItemId;

								foreach (DataGridItem item in this.MainGrid.Items)
								{
									if (item.Cells[0].Text == lineItemId.ToString())
									{
										// The line item is found, process data
										TextBox retQtyText = (TextBox)item.FindControl("ReturnQuantytyText");

                                        // When the text box is missing, this line item keeps its
                                        // stored ReturnQuantity.
                                        if (retQtyText == null)
                                            break;

										// Trimmed text is parsed with the current culture, the
										// same culture the validator's TryParse uses. For example,
										// " 2 " becomes 2.
										lineItem.ReturnQuantity = Decimal.Parse(retQtyText.Text.Trim());

										break;
									}
								}
							}

							// The form is recalculated after all quantities are set so that its
							// totals reflect the new values.
							ReturnExchangeManager.RecalculateReturnOrderForm(orderForm);
						}
					}
				}

				// Save changes
				po.AcceptChanges();
			}

			string retVal = String.Empty;
			if (!String.IsNullOrEmpty(CommandName))
			{
				retVal = new CommandParameters(CommandName).ToString();
			}

			// The frame is closed even when the order was not found; retVal carries the command
			// name when one was given.
			CommandHandler.RegisterCloseOpenedFrameScript(this.Page, retVal, true);
		}


        /// <summary>
        /// Only text that is not a decimal, such as "abc", marks the value invalid. Otherwise
        /// IsValid keeps its default.
        /// </summary>
        protected void ReturnQuantytyTextValidator_ServerValidate(object source, ServerValidateEventArgs args)
        {
            Decimal enteredValue;
            if (!Decimal.TryParse(args.Value, out enteredValue))
            {
                args.IsValid = false;
            }
        }

		#endregion
	}
}
