/*
 * Edits a single return reason. The DTO is fetched by the query-string id and cached in session,
 * then handed to the embedded view control. Postbacks and callbacks reuse the cached copy, and it
 * is reloaded if the session entry is missing. Saving lets the view control write into a DTO,
 * persists it only when it has changes, and clears the session cache afterwards.
 */
using System;
using System.Collections;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Commerce.Manager.Core;
using Mediachase.Commerce.Manager.Core.Controls;
using Mediachase.Commerce.Orders;
using Mediachase.Web.Console.Common;
using Mediachase.Commerce.Orders.Dto;
using Mediachase.Commerce.Orders.Managers;
using System.Collections.Specialized;

namespace Mediachase.Commerce.Manager.Order
{
	public class ReturnReasonEdit : OrderBaseUserControl
	{
		private const string _ReturnReasonDtoEditSessionKey = "CALRETEC.ReturnReasonsDto.Edit";
		private const string _ReturnReasonIdString = "returnreasonid";
		private const string _ReturnReasonDtoString = "ReturnReasonsDto";

		protected EditViewControl ViewControl;
		protected SaveControl EditSaveControl;

		#region public int ReturnReasonId
		public int ReturnReasonId
		{
			get
			{
				return ManagementHelper.GetIntFromQueryString(_ReturnReasonIdString);
			}
		}
		#endregion

		protected void Page_Load(object sender, EventArgs e)
		{
			LoadContext();
		}

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);

			EditSaveControl.SaveChanges += new EventHandler<SaveControl.SaveEventArgs>(EditSaveControl_SaveChanges);
		}

		#region LoadData
		private ReturnReasonsDto LoadFresh()
		{
			ReturnReasonsDto retVal = ReturnReasonsManager.GetReturnReasonById(ReturnReasonId);

			if (retVal == null)
				retVal = new ReturnReasonsDto();
			// An empty DTO, for a new reason or an id that was not found, has constraint checking
			// turned off so rows can be added without constraint errors.
			if (retVal.ReturnReasonDictionary.Count == 0)
				retVal.EnforceConstraints = false;

			Session[_ReturnReasonDtoEditSessionKey] = retVal;

			return retVal;
		}

		private void LoadContext()
		{
			ReturnReasonsDto dto = null;

			// If this is the page's first load
			if (!IsPostBack && !Request.QueryString.ToString().Contains("Callback=yes"))
			{
				dto = LoadFresh();
			}
			else
			{//Load from session
				// Postbacks and requests whose query string contains Callback=yes reuse the
				// session copy, so edits carry over between requests.
				dto = (ReturnReasonsDto)Session[_ReturnReasonDtoEditSessionKey];
				if (dto == null)
				{
					dto = LoadFresh();
				}
			}

			// The DTO is passed under the ReturnReasonsDto key, the same key the save handler
			// uses.
			IDictionary dictionary = new ListDictionary();
			dictionary.Add(_ReturnReasonDtoString, dto);
			ViewControl.LoadContext(dictionary);
		}
		#endregion

		#region EditSaveControl
		void EditSaveControl_SaveChanges(object sender, SaveControl.SaveEventArgs e)
		{
			// An invalid page clears RunScript and returns before the try block, so the session
			// cache is left in place.
			if (!Page.IsValid)
			{
				e.RunScript = false;
				return;
			}

			try
			{
				// Get dto
				ReturnReasonsDto retValue = (ReturnReasonsDto)Session[_ReturnReasonDtoString];

				// Id 0 always gets a new DTO; a positive id uses the session value when present
				// and otherwise reloads from the manager.
				if (ReturnReasonId > 0 && retValue == null)
				{ // Fill existing
					retValue = ReturnReasonsManager.GetReturnReasonById(ReturnReasonId);
				}
				else if (ReturnReasonId == 0)
				{ // Create new
					retValue = new ReturnReasonsDto();
				}

				// Constraints stay off while the view control writes rows, and are re-enabled only
				// just before changed data is persisted.
				retValue.EnforceConstraints = false;

				// Save data to it from control
				IDictionary dictionary = new ListDictionary();
				dictionary.Add(_ReturnReasonDtoString, retValue);
				ViewControl.SaveChanges(dictionary);

				// Save to DB
				if (retValue.HasChanges())
				{
					retValue.EnforceConstraints = true;
					ReturnReasonsManager.SaveReturnReason(retValue);
				}
			}
			catch (Exception ex)
			{
				// Any exception is shown as an error message instead of propagating.
				e.RunScript = false;
				DisplayErrorMessage(ex.Message);
			}
			finally
			{
				// The cache is removed whether the save succeeded or failed, so the next load
				// fetches fresh data.
				Session.Remove(_ReturnReasonDtoEditSessionKey);
			}
		}
		#endregion
	}
}
