using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.BusinessFoundation.Data.Modules
{
	public class LocalizationPlugin : IPlugin
	{
		/// <summary>
		/// Disable localization plugin.
		/// </summary>
		public const string DisableLocalization = "LocalizationPlugin.DisableLocalization";

		#region LocalizationPlugin()
		/// <summary>
		/// Initializes a new instance of the <see cref="LocalizationPlugin"/> class.
		/// </summary>
		public LocalizationPlugin()
		{
		}
		#endregion

		#region Execute()
		/// <summary>
		/// Called when [execute].
		/// </summary>
		/// <param name="context">The context.</param>
		protected virtual void Execute(BusinessContext context)
		{
			// Any request carrying this parameter, whatever its value, skips all copying.
			if (context.Request.Parameters.Contains(DisableLocalization))
				return;

			// Bail out if the localization module is not activated for a specified class.
			if (!ModuleManager.IsModuleActivated(context.GetTargetMetaClassName(), LocalizationManager.ModuleName))
				return;
			// Load and List return the current-language value under the neutral name; Update
			// writes the neutral value into the current-language column. Other methods are
			// untouched.
			switch (context.GetMethod())
			{
				case "Load":
					LocalizationManager.CopyLocalizableToNeutral(((LoadResponse)context.Response).EntityObject);
					break;
				case "List":
					foreach (EntityObject entity in ((ListResponse)context.Response).EntityObjects)
					{
						LocalizationManager.CopyLocalizableToNeutral(entity);
					}
					break;
				case "Update":
					LocalizationManager.CopyNeutralToLocalizable(context.Request.Target);
					break;
			}
		}
		#endregion

		#region IPlugin Members
		void IPlugin.Execute(BusinessContext context)
		{
			Execute(context);
		}
		#endregion
	}
}
