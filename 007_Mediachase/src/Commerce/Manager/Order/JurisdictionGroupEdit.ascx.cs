namespace Mediachase.Commerce.Manager.Order
{
    using System;
    using Mediachase.Commerce.Manager.Core;
    using Mediachase.Commerce.Orders.Dto;
    using Mediachase.Commerce.Orders.Managers;
    using Mediachase.Data.Provider;
    using Mediachase.Web.Console.BaseClasses;

    /// <summary>
    /// Edits a jurisdiction group. The DTO is kept in session between postbacks so form edits apply
    /// to one object until it is saved.
    /// </summary>
    public class JurisdictionGroupEdit : OrderBaseUserControl
    {
        /// <summary>
        /// The key is fixed, so every edit of a jurisdiction group in one session shares this
        /// single slot, whichever group is being edited.
        /// </summary>
        const string _JurisdictionDtoEditSessionKey = "CALRETEC.JurisdictionGroupDto.Edit";
        const string _JurisdictionGroupIdString = "jid";
        const string _JurisdictionDtoString = "JurisdictionDto";

        JurisdictionDto _Jurisdiction = null;

        protected Mediachase.Commerce.Manager.Core.Controls.EditViewControl ViewControl;
        protected SaveControl EditSaveControl;

        /// <summary>
        /// Gets the jurisdiction group id.
        /// </summary>
        /// <value>The jurisdiction group id.</value>
        public int JurisdictionGroupId
        {
            get
            {
                // Ids above zero mean an existing group. Zero means a new one.
                return Mediachase.Web.Console.Common.ManagementHelper.GetIntFromQueryString(_JurisdictionGroupIdString);
            }
        }
        /// <summary>
        /// Gets the type of the jurisdiction.
        /// </summary>
        /// <value>The type of the jurisdiction.</value>
        public JurisdictionManager.JurisdictionType JurisdictionType
        {
            get
            {
                JurisdictionManager.JurisdictionType retVal = JurisdictionManager.JurisdictionType.Shipping;
                string jur = Mediachase.Web.Console.Common.ManagementHelper.GetStringValue(Request.QueryString["type"], string.Empty);
                // A missing value selects Shipping.
                if (!String.IsNullOrEmpty(jur))
                {
                    try
                    {
                        // Enum.Parse here is case-sensitive. An unknown or wrongly cased value is
                        // swallowed and falls back to Shipping.
                        retVal = (JurisdictionManager.JurisdictionType)Enum.Parse(typeof(JurisdictionManager.JurisdictionType), jur);
                    }
                    catch (Exception)
                    { }
                }

                return retVal;
            }
        }

        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void Page_Load(object sender, EventArgs e)
        {
            // Existing groups need edit permission and new ones need create permission. The check
            // runs before anything is loaded.
            if (JurisdictionGroupId > 0)
            {
                if (JurisdictionType == JurisdictionManager.JurisdictionType.Tax)
                {
                    ValidatePermission(x => x.Order.TaxesEdit);
                }
                else
                {
                    ValidatePermission(x => x.Order.ShippingJurEdit);
                }
            }
            else
            {
                if (JurisdictionType == JurisdictionManager.JurisdictionType.Tax)
                {
                    ValidatePermission(x => x.Order.TaxesCreate);
                }
                else
                {
                    ValidatePermission(x => x.Order.ShippingJurCreate);
                }
            }

            LoadContext();
        }

        #region JurisdictionGroup
        JurisdictionDto LoadFresh()
        {
            JurisdictionDto _tempJurisdiction = JurisdictionManager.GetJurisdictionGroup(JurisdictionGroupId);
            // This replaces any session copy, discarding unsaved edits held there.
            Session[_JurisdictionDtoEditSessionKey] = _tempJurisdiction;
            return _tempJurisdiction;
        }

        private void LoadContext()
        {
            // New groups load nothing here, so the view control gets no context.
            if (JurisdictionGroupId > 0)
            {
                JurisdictionDto _tempJurisdiction = null;

                // Only a first, non-callback request reloads from the store. Postbacks and
                // "Callback=yes" requests reuse the session copy so in-progress edits survive. If
                // that copy has gone, it is reloaded.
                if ((!IsPostBack) && (!Request.QueryString.ToString().Contains("Callback=yes")))
                {
                    _tempJurisdiction = LoadFresh();
                }
                else
                {
                    _tempJurisdiction = (JurisdictionDto)Session[_JurisdictionDtoEditSessionKey];
                    if (_tempJurisdiction == null)
                        _tempJurisdiction = LoadFresh();
                }

                System.Collections.IDictionary props = new System.Collections.Specialized.ListDictionary();
                props.Add(_JurisdictionDtoString, _tempJurisdiction);
                this.ViewControl.LoadContext(props);

                _Jurisdiction = _tempJurisdiction;
            }
        }

        #endregion

        #region Actions

        /// <summary>
        /// Handles the SaveChanges event of the EditSaveControl control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs"/> instance containing the event data.</param>
        void EditSaveControl_SaveChanges(object sender, SaveControl.SaveEventArgs e)
        {
            // Validate data
            if (!this.Page.IsValid)
            {
                e.RunScript = false; // You may not want to proceed with the client side process in case of validation error. In that case, you may want to update the content of the message pane in the code below.
                return;
            }

            // Get data
            JurisdictionDto _activeDto = (JurisdictionDto)Session[_JurisdictionDtoEditSessionKey];
            // A new group always starts from an empty DTO, even if the session holds one.
            if (JurisdictionGroupId > 0 && _activeDto == null)
                _activeDto = JurisdictionManager.GetJurisdictionGroup(JurisdictionGroupId);
            else if (JurisdictionGroupId == 0)
                _activeDto = new JurisdictionDto();

            System.Collections.IDictionary props = new System.Collections.Specialized.ListDictionary();
            props.Add(_JurisdictionDtoString, _activeDto);
            // The view control writes the form values into the DTO.
            this.ViewControl.SaveChanges(props);

            // Nothing is saved unless the DTO holds changes. If saving throws, the session copy is
            // not removed.
            if (_activeDto.HasChanges())
            {
                JurisdictionManager.SaveJurisdiction(_activeDto);
            }

            // Clear session variable
            Session.Remove(_JurisdictionDtoEditSessionKey);
        }

		/// <summary>
		/// Raises the <see cref="E:Init"/> event.
		/// </summary>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			// Attached in OnInit so the handler exists before the save postback event is raised.
			EditSaveControl.SaveChanges += new EventHandler<Mediachase.Commerce.Manager.Core.SaveControl.SaveEventArgs>(this.EditSaveControl_SaveChanges);
		}
        #endregion
    }
}
