using System;

using Mediachase.BusinessFoundation;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	public class UndoPageEnableHandler : ICommandEnableHandler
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

				int modifiedValue = -1;
				if (cp.CommandArguments.ContainsKey("CustomPageNormalization_ModifiedLevel"))
				{
					modifiedValue = Int32.Parse(cp.CommandArguments["CustomPageNormalization_ModifiedLevel"]);
				}

				int userValue = 0; /* custom page normalization level for the current browsing user */
				if (System.Web.HttpContext.Current.Request["ClassName"] != null && String.Compare(System.Web.HttpContext.Current.Request["ClassName"], "Principal", true) == 0 && !String.IsNullOrEmpty(System.Web.HttpContext.Current.Request["ObjectId"]))
				{
					// We have user Defined
					userValue = 2;
				}

                // Undo requires the page to be modified at the current level and created below it.
                // With user level 2: modified 2 and created -1 or 0 enables it, but created 2
                // disables it.
                if (userValue == modifiedValue && (userValue > createdValue))
                {
                    retVal = true;
                }

			}

			return retVal;
		}

		#endregion
	}
}
