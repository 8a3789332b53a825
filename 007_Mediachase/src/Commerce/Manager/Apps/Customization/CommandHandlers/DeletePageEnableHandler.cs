using System;

using Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	/// <summary>
	/// Enables deleting a custom page only when the page was created at the current browsing level.
	/// </summary>
	public class DeletePageEnableHandler: ICommandEnableHandler
	{

		#region ICommandEnableHandler Members

		public bool IsEnable(object Sender, object Element)
		{
			bool retVal = false;

			if (Element is CommandParameters)
			{
				CommandParameters cp = (CommandParameters)Element;

				int createdValue = -1;
				// Attributes are optional. If there are not, it meens that user can delete it, othervise it will have one of the bellow named parameters
				if (cp.CommandArguments.ContainsKey("CustomPageNormalization_CreatedLevel"))
				{
					createdValue = Int32.Parse(cp.CommandArguments["CustomPageNormalization_CreatedLevel"]);
				}

                if (cp.CommandArguments.ContainsKey("CustomPageNormalization_ModifiedLevel"))
				{
                    Int32.Parse(cp.CommandArguments["CustomPageNormalization_ModifiedLevel"]);
				}

                int userValue = 0; /* custom page normalization level for the current browsing user */
				// The level is 2 when the request names a "Principal" (compared
				// case-insensitively) with a non-empty ObjectId, and 0 otherwise.
				if (System.Web.HttpContext.Current.Request["ClassName"] != null && String.Compare(System.Web.HttpContext.Current.Request["ClassName"], "Principal", true) == 0 && !String.IsNullOrEmpty(System.Web.HttpContext.Current.Request["ObjectId"]))
				{
					// We have user Defined
					userValue = 2;
				}

				// Without a CreatedLevel argument, createdValue stays -1. That never equals 0 or
				// 2, so the command stays disabled.
				if (userValue == createdValue)
				{
					retVal = true;
				}

			}

			return retVal;
		}

		#endregion
	}
}
