/*
 * Resets a custom page to its default layout. It loads the CustomPage entity named by
 * "primaryKeyId" and passes its Uid to CustomPageManager.ResetCustomPage. The reset is scoped to a
 * user when the request names a Principal with an ObjectId, and is unscoped otherwise.
 */
using System;

using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Core;
using Mediachase.Commerce.Customization;

namespace Mediachase.Commerce.Manager.Apps.Customization.CommandHandlers
{
	public class UndoPageHandler : ICommand
	{

		#region ICommand Members

		public void Invoke(object Sender, object Element)
		{
			if (Element is CommandParameters)
			{
				CommandParameters cp = (CommandParameters)Element;

				// Load Page for processing
				CustomPageEntity page = (CustomPageEntity)BusinessManager.Load("CustomPage", PrimaryKeyId.Parse(cp.CommandArguments["primaryKeyId"]));
				// A load that finds no page returns null here, and the command then does nothing.
				if (page != null)
				{
					Guid? userUid = null;
					// ClassName is matched case-insensitively, so "principal" also qualifies; an
					// empty ObjectId means no user scope.
					if (System.Web.HttpContext.Current.Request["ClassName"] != null && String.Compare(System.Web.HttpContext.Current.Request["ClassName"], "Principal", true) == 0 && !String.IsNullOrEmpty(System.Web.HttpContext.Current.Request["ObjectId"]))
					{
						// ObjectId must be Guid text, or this throws before the reset runs.
						userUid = new Guid(System.Web.HttpContext.Current.Request["ObjectId"]);
					}
					// A null userUid resets the page without a user scope.
					CustomPageManager.ResetCustomPage(page.Uid, userUid);
				}
			}
		}

		#endregion
	}
}
