/*
 * Hosts the parameter editor for a function node of a filter expression. The constructor stores
 * the node and its Method in ViewState. CreateChildControls loads the user control named by the
 * method's CustomControlPath, seeds it with Value, binds it, and reads Value back. Values bubbled
 * up from that control are copied into Value. With no path, nothing visible is produced; the label
 * is created hidden and never added.
 */
using System;
using System.Drawing.Design;
using System.Web;
using System.Web.UI;
using System.Web.UI.Adapters;
using System.Web.UI.WebControls;

namespace Mediachase.BusinessFoundation
{
	public class FilterExpressionFunctionParams : WebControl
	{


		private FilterExpressionBuilder _controlContainer = null;

		#region Child Controls
		protected Label lblValue = null;
		#endregion

		#region Primitive controlls
		protected System.Web.UI.Control customControl = null;
		#endregion

		public FilterExpressionNode NodeElement
		{
			get
			{
				if (this.ViewState["NodeElement"] == null)
					throw new InvalidOperationException("No value for ViewState Key 'NodeElement'");

				return (FilterExpressionNode)(this.ViewState["NodeElement"]);
			}
			set
			{
				this.ViewState["NodeElement"] = value;
			}
		}

		public MethodElement NodeMethodElement
		{
			get
			{
				if (this.ViewState["NodeMethodElement"] == null)
					throw new InvalidOperationException("No value for ViewState Key 'NodeMethodElement'");

				return (MethodElement)(this.ViewState["NodeMethodElement"]);
			}
			set
			{
				this.ViewState["NodeMethodElement"] = value;
			}
		}

		/// <summary>
		/// The getter never returns null: when nothing is stored, it returns a fresh, unsaved
		/// MethodElementParams, so the custom control always receives a value.
		/// </summary>
		public MethodElementParams Value
		{
			get
			{
				if (this.ViewState["_value"] == null)
					return new MethodElementParams();
				return (MethodElementParams)this.ViewState["_value"];
			}
			set
			{
				this.ViewState["_value"] = value;
			}
		}

		public FilterExpressionBuilder ControlContainer
		{
			get { return _controlContainer; }
			set { _controlContainer = value; }
		}

		protected override void CreateChildControls()
		{
			lblValue = new Label();
			lblValue.Attributes.Add("onclick", "this.previousSibling.style.display = 'inline'; this.style.display = 'none';");
			lblValue.CssClass = "dropLabel";
			lblValue.Visible = false;

			// A null or empty path means the method has no parameter editor, so no child controls
			// are added.
			switch (NodeMethodElement.CustomControlPath)
			{
				case null:
				case "":
					break;
				default:
					// Loading uses the container's Page, and the loaded control must implement
					// IFunctionValue or an ArgumentException is thrown.
					customControl = ControlContainer.Page.LoadControl(NodeMethodElement.CustomControlPath);
					if (customControl is Mediachase.BusinessFoundation.IFunctionValue)
					{
						customControl.ID = this.ID + "_customControl";

						if (this.Value != null)
							((IFunctionValue)customControl).Value = this.Value;
						Controls.Add(customControl);
						((IFunctionValue)customControl).BindData(this.ControlContainer.ExpressionPlace, this.ControlContainer.ExpressionKey, this.NodeElement);
						// Reads the value back after BindData, so ViewState reflects any defaults
						// the control applied.
						Value = ((IFunctionValue)customControl).Value;
					}
					else
						throw new ArgumentException(String.Format("Primitive '{0}' must implement IFunctionValue ", this.NodeMethodElement.CustomControlPath));

					break;
			}
		}

		/// <summary>
		/// The constructor reads element.Method, so element must not be null.
		/// </summary>
		public FilterExpressionFunctionParams(FilterExpressionBuilder container, FilterExpressionNode element)
		{
			this.ControlContainer = container;
			this.NodeMethodElement = element.Method;
			this.NodeElement = element;
		}

		/// <summary>
		/// Builds child controls during Load so the loaded editor exists and can handle postback
		/// events.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			EnsureChildControls();
		}

		/// <summary>
		/// Copies the value from a bubbled IFunctionValue source and stops bubbling. Other sources
		/// keep propagating.
		/// </summary>
		protected override bool OnBubbleEvent(object source, EventArgs args)
		{
			if (source is IFunctionValue)
			{
				this.Value = ((IFunctionValue)source).Value;
				return true;
			}
			return false;
		}
	}
}
