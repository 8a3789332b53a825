/*
 * Hosts an edit form inside a dialog frame and saves it through a command handler. On every load
 * the control copies command and layout settings from the request into view state, sets up the OK
 * and Cancel buttons and registers the command. On the first request the XmlFormBuilder builds the
 * form, and its InnerDataBind event walks the control tree to load each IFrameFormControl and
 * collect the distinct validation groups. Those groups are kept in view state and become the
 * client-side array passed to RunValidation. On save the tree is walked again: each form control's
 * group is validated and its values are merged into the command arguments, then the handler runs
 * and a script closes the frame, optionally passing a return command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using System.Text;
using Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common;
using Mediachase.Web.Console.Interfaces;

using Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Manager.Apps.Core.Controls
{
	public class DialogLayoutControl : System.Web.UI.UserControl
	{
		/// <summary>
		/// Created fresh in each save click before the control tree is walked, because
		/// MakeDataSaveColl writes the collected values into its CommandArguments.
		/// </summary>
		private CommandParameters _cp;
		protected XmlFormBuilder xmlStruct;
		protected IMButton btnSave;
		protected IMButton btnCancel;
		/// <summary>
		/// Starts true on every request; once a validation group fails, the save walk stops and the
		/// command is not run.
		/// </summary>
		bool _isValid = true;

		#region View and Layout Properties
		/// <summary>
		/// Gets or sets the name of the command class.
		/// </summary>
		/// <value>The name of the command class.</value>
		public string CommandClassName
		{
			// Like the other string properties here, the value lives in ViewState so settings
			// parsed from the request survive postbacks, and the getter returns an empty string
			// rather than null when nothing was stored.
			get
			{
				if (ViewState["__CommandClassName"] != null)
					return (string)ViewState["__CommandClassName"];
				else
					return string.Empty;
			}
			set
			{
				ViewState["__CommandClassName"] = value;
			}
		}
		/// <summary>
		/// Gets or sets the name of the command view.
		/// </summary>
		/// <value>The name of the command view.</value>
		public string CommandViewName
		{
			get
			{
				if (ViewState["__CommandViewName"] != null)
					return (string)ViewState["__CommandViewName"];
				else
					return string.Empty;
			}
			set
			{
				ViewState["__CommandViewName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the command place.
		/// </summary>
		/// <value>The name of the command place.</value>
		public string CommandPlaceName
		{
			get
			{
				if (ViewState["__CommandPlaceName"] != null)
					return (string)ViewState["__CommandPlaceName"];
				else
					return string.Empty;
			}
			set
			{
				ViewState["__CommandPlaceName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the command.
		/// </summary>
		/// <value>The name of the command.</value>
		public string CommandName
		{
			get
			{
				if (ViewState["__CommandName"] != null)
					return (string)ViewState["__CommandName"];
				else
					return string.Empty;
			}
			set
			{
				ViewState["__CommandName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the layout class.
		/// </summary>
		/// <value>The name of the layout class.</value>
		public string LayoutClassName
		{
			get
			{
				if (ViewState["__LayoutClassName"] != null)
					return (string)ViewState["__LayoutClassName"];
				else
					return string.Empty;
			}
			set
			{
				ViewState["__LayoutClassName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the layout place.
		/// </summary>
		/// <value>The name of the layout place.</value>
		public string LayoutPlaceName
		{
			get
			{
				if (ViewState["__LayoutPlaceName"] != null)
					return (string)ViewState["__LayoutPlaceName"];
				else
					return string.Empty;
			}
			set
			{
				ViewState["__LayoutPlaceName"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the layout type value.
		/// </summary>
		/// <value>The layout type value.</value>
		public LayoutType LayoutTypeValue
		{
			get
			{
				// Falls back to Full when nothing has been stored yet.
				if (ViewState["__LayoutTypeValue"] != null)
					return (LayoutType)ViewState["__LayoutTypeValue"];
				else
					return LayoutType.Full;
			}
			set
			{
				ViewState["__LayoutTypeValue"] = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the return command.
		/// </summary>
		/// <value>The name of the return command.</value>
		public string ReturnCommandName
		{
			get
			{
				if (ViewState["__ReturnCommandName"] != null)
					return (string)ViewState["__ReturnCommandName"];
				else
					return string.Empty;
			}
			set
			{
				ViewState["__ReturnCommandName"] = value;
			}
		}

		private List<string> ValidationGroups
		{
			get
			{
				List<string> result = null;
				// The as cast yields null if the stored value is not a List<string>; the getter
				// also returns null until InnerDataBind has stored a list.
				if (ViewState["ValidationGroups"] != null)
					result = ViewState["ValidationGroups"] as List<string>;
				return result;
			}
			set
			{
				ViewState["ValidationGroups"] = value;
			}
		}
		#endregion
        #region Event Handlers

		/// <summary>
		/// Handles the Load event of the Page control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected void Page_Load(object sender, EventArgs e)
		{
			// Parsing runs first because AddCommand below reads the command names from view state.
			ParseViewParameters();
			BindButtons();

			CommandManager.GetCurrent(Page).AddCommand(CommandClassName, CommandViewName, CommandPlaceName, CommandName);
			this.Page.PreRenderComplete += new EventHandler(Page_PreRenderComplete);
			// The handler is attached before DataBind so the InnerDataBind event raised during
			// binding is caught.
			this.xmlStruct.InnerDataBind += new XmlFormBuilder.InnerDataBindEventHandler(xmlStruct_InnerDataBind);
			// On postback the form is not rebuilt, so the validation groups come from view state
			// instead.
			if (!this.Page.IsPostBack)
			{
				this.xmlStruct.LayoutType = LayoutTypeValue;
				this.xmlStruct.LayoutMode = LayoutMode.Edit;
				if (!string.IsNullOrEmpty(LayoutPlaceName))
					this.xmlStruct.PlaceName = LayoutPlaceName;
				this.xmlStruct.ClassName = LayoutClassName;
				this.xmlStruct.DataBind();
			}
			// Builds a JavaScript array literal, e.g. groups "a" and "b" give new Array('a','b').
			// With no groups the last character is "(", so nothing is trimmed and the result is
			// new Array().
			StringBuilder arrString = new StringBuilder("new Array(");
			this.ValidationGroups.ForEach(delegate(string group)
			{
				arrString.AppendFormat("'{0}',", group);
			});
			if (arrString[arrString.Length - 1].Equals(','))
				arrString.Remove(arrString.Length - 1, 1);
			arrString.Append(")");
			string postbckScript = this.Page.ClientScript.GetPostBackEventReference(this.btnSave, string.Empty);
			// The postback runs only when RunValidation returns true, and the trailing return
			// false stops the browser's own submit.
			this.btnSave.Attributes["onclick"] = string.Format("javascript:if(RunValidation({0})){1};return false;", arrString, postbckScript);
		}

		#endregion


		#region Command Handler

		private void btnSave_ServerClick(object sender, EventArgs e)
		{
			this._cp = new CommandParameters(CommandName);
			this._cp.CommandArguments = new Dictionary<string, string>();
			this.MakeDataSaveColl(this.Controls);

			//Validate only form on tab
			if (!this._isValid)
				return;

			try
			{
				CommandManager.GetCurrent(Page).RunHandler(CommandClassName, CommandViewName, CommandPlaceName, CommandName, this._cp);
			}
			catch (Exception ex)
			{
				// The error is recorded in the parameters. Without a return command the user sees
				// an alert and the frame stays open; otherwise execution falls through so the
				// error travels with the return command.
				CommandHandlerHelper.AddErrorMessageToCommandParameters(this._cp, ex.Message);
				if (string.IsNullOrEmpty(ReturnCommandName))
				{
					// JavaScriptStringEncode escapes quotes and line breaks so the message stays
					// inside the alert's string literal.
					this.Page.ClientScript.RegisterStartupScript(this.GetType(), "SaveError", string.Format("alert('{0}');", HttpUtility.JavaScriptStringEncode(ex.Message)), true);
					return;
				}
			}
			string returnScript = string.Empty;
			if (!string.IsNullOrEmpty(ReturnCommandName))
			{
				// Reuses the same parameters under the return command's name, so the collected
				// arguments and any error message are passed along.
				this._cp.CommandName = this.ReturnCommandName;
				returnScript = this._cp.ToString();
			}
			// Reached on success, or on failure when a return command exists; returnScript stays
			// empty when there is none.
			CommandHandler.RegisterCloseOpenedFrameScript(this.Page, returnScript, true);
		}
		#endregion

        #region Helper Methods

		/// <summary>
		/// Binds the buttons.
		/// </summary>
		private void BindButtons()
		{
            // Subscribed on every load because event wiring does not persist across postbacks, and
            // Page_Load runs before the postback event is raised.
            this.btnSave.ServerClick += new EventHandler(btnSave_ServerClick);
			this.btnSave.Text = GetGlobalResourceObject("Common", "btnOK").ToString();
			this.btnSave.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/ok-button.gif");
			this.btnCancel.Text = GetGlobalResourceObject("Common", "btnCancel").ToString();
			this.btnCancel.CustomImage = this.Page.ResolveUrl("~/Apps/MetaDataBase/images/cancel-button.gif");
			// Cancel gets only a client-side script and no server handler.
			this.btnCancel.Attributes.Add("onclick", CommandHandler.GetCloseOpenedFrameScript(this.Page, string.Empty, false, true));
		}

		/// <summary>
		/// Parses the view parameters.
		/// </summary>
		private void ParseViewParameters()
		{
			// A setting is overwritten only when the request carries it, so values stored on an
			// earlier request are kept when the key is absent.
			if (Request["CommandClassName"] != null)
				CommandClassName = Request["CommandClassName"];
			if (Request["CommandViewName"] != null)
				CommandViewName = Request["CommandViewName"];
			if (Request["CommandPlaceName"] != null)
				CommandPlaceName = Request["CommandPlaceName"];
			if (Request["CommandName"] != null)
				CommandName = Request["CommandName"];
			if (Request["LayoutClassName"] != null)
				this.LayoutClassName = Request["LayoutClassName"];
			if (Request["LayoutPlaceName"] != null)
				this.LayoutPlaceName = Request["LayoutPlaceName"];
			// Unlike the other settings, an absent value resets the layout to Full. Enum.Parse
			// throws on a name that LayoutType does not define.
			if (Request["LayoutTypeValue"] != null)
				this.LayoutTypeValue = (LayoutType)Enum.Parse(typeof(LayoutType), Request["LayoutTypeValue"]);
			else
				this.LayoutTypeValue = LayoutType.Full;
			if (Request["ReturnCommandName"] != null)
				this.ReturnCommandName = Request["ReturnCommandName"];
		}

		#endregion

		#region Private Methods

		private void xmlStruct_InnerDataBind(object sender, EventArgs e)
		{
			// A new list replaces the stored one on each bind.
			List<string> valGroups = new List<string>();
			MakeDataBindColl(this.Controls, ref valGroups);
			ValidationGroups = valGroups; 
		}

		private void Page_PreRenderComplete(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Makes the data bind coll.
		/// </summary>
		/// <param name="coll">The coll.</param>
		/// <param name="validationGroups">The validation groups.</param>
		private static void MakeDataBindColl(ControlCollection coll, ref List<string> validationGroups)
		{
			// Guarantees a list even when the caller passes null through the ref parameter.
			if (validationGroups == null)
				validationGroups = new List<string>();
			foreach (Control ctrl in coll)
			{
				// Recursion stops at a form control, so its own children are not searched. Other
				// controls are descended into only when they have children.
				if (ctrl is IFrameFormControl)
				{
					IFrameFormControl frameCtrl = (IFrameFormControl)ctrl;
					frameCtrl.LoadControlValues(null);
					// Keeps each group once, in the order it is first found.
					if (!validationGroups.Contains(frameCtrl.ValidationGroup))
						validationGroups.Add(frameCtrl.ValidationGroup);
				}
				else if (ctrl.Controls.Count > 0)
					MakeDataBindColl(ctrl.Controls, ref validationGroups);
			}
		}

		/// <summary>
		/// Makes the data save coll.
		/// </summary>
		/// <param name="coll">The coll.</param>
		private void MakeDataSaveColl(ControlCollection coll)
		{
			//Validate only form on tab
			if (!this._isValid)
				return;

			foreach (Control ctrl in coll)
			{
				if (ctrl is IFrameFormControl)
				{
					IFrameFormControl frameCtrl = (IFrameFormControl)ctrl;
					// Page.IsValid is read right after this group is validated, so a failure in
					// any one form control ends the whole walk.
					this.Page.Validate(frameCtrl.ValidationGroup);
					if (!Page.IsValid)
					{
						this._isValid = false;
						return;
					}

					// When two form controls return the same key, the value from the one visited
					// first is kept.
					IDictionary<string, string> args = frameCtrl.SaveControlValues(null);
					foreach(string key in args.Keys)
						if(!this._cp.CommandArguments.Keys.Contains(key))
							this._cp.CommandArguments.Add(key, args[key]);
				}
				else if (ctrl.Controls.Count > 0)
					MakeDataSaveColl(ctrl.Controls);
			}
		}
		#endregion
	}
}
