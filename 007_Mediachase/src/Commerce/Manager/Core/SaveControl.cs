using System;
using System.Web.UI;

namespace Mediachase.Commerce.Manager.Core
{
	/// <summary>
	/// The save and cancel buttons of an edit view: a postback of its save button raises
	/// <see cref="SaveChanges"/>; after a save that did not clear <see cref="SaveEventArgs.RunScript"/>
	/// the script that closes the edit view runs.
	/// </summary>
	public class SaveControl : UserControl, IPostBackEventHandler
	{
		/// <summary>
		/// The postback argument of the save button.
		/// </summary>
		public const string SaveArgument = "save";

		/// <summary>
		/// The data of a save.
		/// </summary>
		public class SaveEventArgs : EventArgs
		{
			/// <summary>
			/// Initializes a new instance; the closing script runs unless a handler clears it.
			/// </summary>
			public SaveEventArgs()
			{
				RunScript = true;
			}

			/// <summary>
			/// Gets or sets whether the script that closes the edit view runs after the save;
			/// a handler clears it when the input was refused.
			/// </summary>
			public bool RunScript { get; set; }
		}

		/// <summary>Raised when the save button is posted.</summary>
		public event EventHandler<SaveEventArgs> SaveChanges;

		/// <summary>Gets or sets whether the save button is shown.</summary>
		public bool ShowSaveChangesButton
		{
			get { return ViewState["ShowSaveChangesButton"] as bool? ?? true; }
			set { ViewState["ShowSaveChangesButton"] = value; }
		}

		/// <summary>Gets or sets whether the cancel button is shown.</summary>
		public bool ShowCancelButton
		{
			get { return ViewState["ShowCancelButton"] as bool? ?? true; }
			set { ViewState["ShowCancelButton"] = value; }
		}

		/// <summary>
		/// Gets or sets the client script that closes the edit view after a save.
		/// </summary>
		public string CloseScript
		{
			get { return ViewState["CloseScript"] as string ?? "if (window.CSManagementClient) CSManagementClient.CloseTab();"; }
			set { ViewState["CloseScript"] = value; }
		}

		/// <summary>
		/// Raises <see cref="SaveChanges"/> for a postback of the save button and tells whether
		/// the closing script is to run.
		/// </summary>
		public bool Save()
		{
			SaveEventArgs args = new SaveEventArgs();
			if (SaveChanges != null)
				SaveChanges(this, args);
			if (args.RunScript && Page != null)
				Page.ClientScript.RegisterStartupScript(GetType(), ClientID + "_close", CloseScript, true);
			return args.RunScript;
		}

		/// <inheritdoc />
		public void RaisePostBackEvent(string eventArgument)
		{
			if (eventArgument == SaveArgument)
				Save();
		}
	}
}
