/*
 * Provides the product picker property control and the per-property setting that chooses how a
 * picked product is displayed. In view mode CreateDefaultControls loads the user control named by
 * ProductDisplayTemplateSettings.DisplayTemplate and passes it the product code through a context
 * dictionary. It falls back to an empty div when there is no code, no template, or the entry is
 * reported unavailable. In the edit panel CreateEditControls loads SelectProductControl and fills
 * its fields from the stored code, and ApplyChanges reads the chosen code back from it.
 * ProductDisplayTemplateSettingsUI is the admin editor that reads and writes the template path
 * through one text box.
 */
using Mediachase.Commerce.Engine;

namespace EPiServer.Business.Commerce.UI.Edit.ProductPicker.SpecializedProperties
{
    using System.Web.UI;
    using EPiServer.Business.Commerce.Extensions;
    using EPiServer.Core;
    using EPiServer.Core.PropertySettings;
    using EPiServer.PlugIn;
    using EPiServer.Security;
    using EPiServer.Framework.Localization;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    /// <summary>
    /// Declares ProductDisplayTemplateSettings as the settings type used with this control.
    /// </summary>
    [PropertySettingsAttribute(typeof(ProductDisplayTemplateSettings), true)]
    public class ProductPickerPropertyControl : Web.PropertyControls.PropertyStringControl
    {
        /// <summary>
        /// Stays null outside the edit panel or when the picker user control fails to load;
        /// ApplyChanges tests it to choose between the base behaviour and the picker's code.
        /// </summary>
        SelectProductControl selectProductControl;

        /// <summary>
        /// Applies the changes made by the user.
        /// </summary>
        public override void ApplyChanges()
        {
            if(this.selectProductControl == null)
            {
                base.ApplyChanges();
                return;
            }

            this.SetValue(selectProductControl.ProductCode);
        }

        /// <summary>
        /// Creates a default control to use for displaying the data in PropertyData.
        /// </summary>
        public override void CreateDefaultControls()
        {
            Control control;
            var productCode = string.Empty;
            // A code is used only when a value is stored and its catalog entry is available;
            // otherwise productCode stays empty and an empty div is rendered.
            if (this.PropertyData.IsNull == false && !IsExpiredOrUnavailable(this.PropertyData.Value.ToString()))
            {
                productCode = this.PropertyData.Value.ToString();
            }

            // When no setting of this type is returned, the template path is treated as empty.
            ProductDisplayTemplateSettings settings = this.PropertyData.GetSetting(typeof(ProductDisplayTemplateSettings)) as ProductDisplayTemplateSettings;

            string displayTemplate = settings == null ? string.Empty : settings.DisplayTemplate;

            if (string.IsNullOrWhiteSpace(productCode) || string.IsNullOrEmpty(displayTemplate))
            {
                control = new HtmlGenericControl("div");
            }
            else
            {
                // DisplayTemplate is loaded as a virtual path to a user control; only controls
                // implementing IContextUserControl receive the code, under the key "Code".
                control = this.Page.LoadControl(displayTemplate);
                var userControl = control as IContextUserControl;
                if (userControl != null)
                {
                    System.Collections.Specialized.ListDictionary context;

                    context = new System.Collections.Specialized.ListDictionary();
                    context.Add("Code", productCode);
                    userControl.LoadContext(context);
                }
            }
            this.Controls.Add(control);
        }

        /// <summary>
        /// Looks the entry up by code and returns true when the IsAvailable extension reports it
        /// unavailable.
        /// </summary>
        private static bool IsExpiredOrUnavailable(string entryCode)
        {
            var content = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntry(entryCode);
            return !content.IsAvailable();
        }

        /// <summary>
        /// Creates the edit controls that allow the user to change the PropertyData.
        /// </summary>
        public override void CreateEditControls()
        {
            if (this.RenderType == RenderType.EditPanel)
            {
                // The "as" cast yields null if the loaded control is not a SelectProductControl;
                // the method then adds nothing and ApplyChanges falls back to the base behaviour.
                this.selectProductControl = this.Page.LoadControl("~/Edit/ProductPicker/SelectProductControl.ascx") as SelectProductControl;
                if (this.selectProductControl == null)
                {
                    return;
                }

                // A fixed ID keeps the child's client IDs the same between requests so posted
                // values map back to it.
                this.selectProductControl.ID = "selectProductUserControl";
                HtmlGenericControl container = new HtmlGenericControl("div");
                container.Controls.Add(this.selectProductControl);

                // Runs after the picker is loaded, since it writes into the picker's ValueControl
                // and DisplayControl.
                BindProductData();

                this.Controls.Add(container);
            }
        }

        /// <summary>
        /// Returns an empty name when no catalog entry matches the code.
        /// </summary>
        private string GetProductName(string productCode)
        {
            var searchedEntry = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntry(productCode);
            return searchedEntry == null ? string.Empty : searchedEntry.Name;
        }

        private void BindProductData()
        {
            // The stored code goes into the value field and its entry name into the display field;
            // a null or empty value clears both.
            var productCode = this.PropertyData.Value == null ? string.Empty : this.PropertyData.Value.ToString();

            if (!string.IsNullOrEmpty(productCode))
            {
                this.selectProductControl.ValueControl.Value = productCode;
                this.selectProductControl.DisplayControl.Text = GetProductName(productCode);
            }
            else
            {
                this.selectProductControl.ValueControl.Value = string.Empty;
                this.selectProductControl.DisplayControl.Text = string.Empty;
            }
        }
    }

    #region PropertySettings

    /// <summary>
    /// Holds the template path for a property definition; the attribute names
    /// ProductDisplayTemplateSettingsUI as the admin control that edits it.
    /// </summary>
    [PropertySettingsUIAttribute(AdminControl = typeof(ProductDisplayTemplateSettingsUI))]
    public class ProductDisplayTemplateSettings : PropertySettingsBase
    {
        public string DisplayTemplate { get; set; }

        public override IPropertySettings GetDefaultValues()
        {
            // Defaults to no template, which makes the view render an empty div.
            return new ProductDisplayTemplateSettings { DisplayTemplate = string.Empty };
        }
    }

    public class ProductDisplayTemplateSettingsUI : PropertySettingsControlBase
    {
        TextBox _templateTextBox;

        /// <summary>
        /// Builds a label and the template text box; the label's AssociatedControlID links it to
        /// the box by its ID.
        /// </summary>
        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            _templateTextBox = new TextBox();
            _templateTextBox.ID = "templateTextBox";
            Label templateLabel = new Label()
            {
                Text = LocalizationService.Current.GetString("/Commerce/productpicker/displaytemplate"),
                AssociatedControlID = _templateTextBox.ID
            };
            HtmlGenericControl container = new HtmlGenericControl("div");
            container.Attributes.Add("class", "epi-size10");

            container.Controls.Add(templateLabel);
            container.Controls.Add(_templateTextBox);
            this.Controls.Add(container);
        }

        public override void LoadSettingsUI(IPropertySettings propertySettings)
        {
            // EnsureChildControls creates the text box first if needed, so loading or saving never
            // touches a null field; both methods cast to ProductDisplayTemplateSettings and throw
            // if given another settings type.
            this.EnsureChildControls();
            _templateTextBox.Text = ((ProductDisplayTemplateSettings)propertySettings).DisplayTemplate;
        }

        public override void UpdateSettings(IPropertySettings propertySettings)
        {
            this.EnsureChildControls();
            ((ProductDisplayTemplateSettings)propertySettings).DisplayTemplate = _templateTextBox.Text;
        }

    }

    #endregion PropertySettings
}
