/*
 * Deletes every entity checked in a grid, each under its own class, inside one data-context
 * transaction, then flags the grid for rebinding. Failed deletes are counted and reported as one
 * partial-failure message instead of stopping the loop.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI.MetaUIEntity.Pages;
using Mediachase.Web.Console.Config;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers
{
	public class DeleteSelectedEntityHandler : ICommand
	{
		#region ICommand Members

		/// <summary>
		/// Метод вызывается при выполнении обработчика
		/// </summary>
		/// <param name="Sender">ссылка на страницу</param>
		/// <param name="Element">параметры</param>
		public void Invoke(Object Sender, Object Element)
		{
			if (Element is CommandParameters)
			{
				CommandParameters p = (Element as CommandParameters);
				string[] items = EntityGrid.GetCheckedCollection(((CommandManager)Sender).Page, p.CommandArguments["GridId"]);

				if (items != null && items.Length > 0)
				{
					int ErrorCount = 0;

					using (var tc = DataContext.Current.BeginTransaction())
					{
						foreach (string item in items)
						{
							// An item like "5::Contact" yields the key "5" and the class
							// "Contact". Items whose key part is the text "null" are skipped.
							string[] key = item.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);

							if (key[0] != null && key[0] != "null")
							{
								PrimaryKeyId pkId = PrimaryKeyId.Parse(key[0]);
								string className = key[1];

								// The permission is looked up and checked for each item, since the
								// checked rows may belong to different classes.
								string deletePermissionName = BafModuleConfig.GetDeletePermissionName(className);
								PrincipalInfo.Current.ValidatePermission(deletePermissionName);

								try
								{
									BusinessManager.Delete(className, pkId);
								}
								catch (Exception)
								{
									ErrorCount++;
								}
							}
						}

						// Committed after the loop whatever the error count, because exceptions
						// from single deletes never leave the loop.
						tc.Commit();
					}

					if (ErrorCount > 0)
						((CommandManager)Sender).InfoMessage = CHelper.GetResFileString("{Common:NotAllSelectedItemsWereProcessed}");

				}
			}

			// Mark the grid as required to bind
			CHelper.RequireDataBind();
		}
		#endregion
	}
}
