/*
 * Removes links between one fixed record and the rows checked in a grid by deleting matching
 * records of a bridge class. The bridge class, both field names and the fixed side's key come from
 * context values, and each checked row supplies the other side's key. All deletes run inside one
 * data-context transaction, and the grid is flagged for rebinding afterwards.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Ibn.Web.UI.MetaUIEntity.Pages;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers
{
	public class DeleteSelectedBridgeEntityHandler : ICommand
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

					// Мосты работают одинаково (иначе, как минимум, нам нужна ссылка на ActiveT реального моста: Keys0, Keys1 и т.д)
					string bridgeClassName = CHelper.GetFromContext("BridgeClassName").ToString();
					string field1Name = CHelper.GetFromContext("Field1Name").ToString();
					string field2Name = CHelper.GetFromContext("Field2Name").ToString();
					PrimaryKeyId field1Value = PrimaryKeyId.Parse(CHelper.GetFromContext("Field1Value").ToString());

					using (var tc = DataContext.Current.BeginTransaction())
					{
						foreach (string item in items)
						{
							// A checked item such as "5::Contact" splits into "5" and "Contact".
							// The first part is parsed as the second field's value for the bridge
							// lookup.
							string[] key = item.Split(new string[] { "::" }, StringSplitOptions.RemoveEmptyEntries);
							PrimaryKeyId field2Value = PrimaryKeyId.Parse(key[0]);
							string className = key[1];

							// Both filters must match, so only bridge rows joining this fixed
							// record to this checked item are found. With no match, nothing is
							// deleted for that item.
							FilterElementCollection fec = new FilterElementCollection();
							fec.Add(FilterElement.EqualElement(field1Name, field1Value));
							fec.Add(FilterElement.EqualElement(field2Name, field2Value));

							// find
							EntityObject[] bridgeObjects = BusinessManager.List(bridgeClassName, fec.ToArray());
							if (bridgeObjects.Length > 0)
							{
								foreach (EntityObject m in bridgeObjects)
								{
									try
									{
										BusinessManager.Delete(bridgeClassName, m.PrimaryKeyId.Value);
									}
									catch (Exception)
									{
										ErrorCount++;
									}
								}
							}
						}

						// This is reached even when some deletes threw, because each failure is
						// caught and counted inside the loop. The count only decides whether the
						// partial-failure message is shown.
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
