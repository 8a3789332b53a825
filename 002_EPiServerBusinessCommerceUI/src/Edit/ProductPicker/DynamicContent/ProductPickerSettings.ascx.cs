/*
 * Editor control for the product picker block. On first load it copies the stored code and product
 * name into the picker and fills the template list from the semicolon-separated
 * ProductPickerDynamicContentTemplatePath app setting. PrepareForSave then writes the picker's
 * code and the selected template back to the block, whose State serializes them.
 */
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using EPiServer.DynamicContent;

namespace EPiServer.Business.Commerce.UI.Edit.ProductPicker.DynamicContent
{
    public class ProductPickerSettings : DynamicContentEditControl
    {
        protected Label Label1;
        protected SelectProductControl productpicker;
        protected CustomValidator CustomValidator1;
        protected Label Label2;
        protected DropDownList dropDownDisplayPath;

        protected void Page_Load(object sender, EventArgs e)
        {
            
            // Runs only on the first request, so a postback keeps the editor's current choices
            // instead of resetting them to the stored values.
            if (!IsPostBack)
            {
                productpicker.ValueControl.Value = ProductPickerDynamicContent.ProductCode;
                productpicker.DisplayControl.Text = ProductPickerDynamicContent.ProductName;


                var savedDisplayTemplatePath = ProductPickerDynamicContent.DisplayTemplatePath;
                var displayTemplatesSource = ConfigurationManager.AppSettings["ProductPickerDynamicContentTemplatePath"];


                if (!string.IsNullOrEmpty(displayTemplatesSource))
                {
                    // Empty entries are dropped, so "a.ascx;;b.ascx;" gives two templates.
                    var displayTemplates = displayTemplatesSource.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                    if (displayTemplates.Length > 0)
                    {
                        this.dropDownDisplayPath.DataSource = displayTemplates;
                        this.dropDownDisplayPath.DataBind();

                        // The stored template is reselected only if it is still among the
                        // configured values.
                        if (!string.IsNullOrEmpty(savedDisplayTemplatePath) && this.dropDownDisplayPath.Items.FindByValue(savedDisplayTemplatePath) != null)
                        {
                            this.dropDownDisplayPath.SelectedValue = savedDisplayTemplatePath;
                        }
                        else
                        {
                            // Defaults to the first configured template, also when the saved one is
                            // no longer in the list, for example after the configuration changes.
                            this.dropDownDisplayPath.SelectedIndex = 0;
                        }
                    }
                }
            } 
        }

        

        public override void PrepareForSave()
        {
            ProductPickerDynamicContent.ProductCode = productpicker.ProductCode;
            // With no configured templates the list has no selection, so the path becomes empty
            // and GetControl renders an empty control.
            ProductPickerDynamicContent.DisplayTemplatePath = 
                (this.dropDownDisplayPath.SelectedIndex >= 0 ? 
                    this.dropDownDisplayPath.SelectedValue : string.Empty);
        }

        /// <summary>
        /// Casts the base class's DynamicContent, so this editor works only when it is hosted for a
        /// ProductPickerDynamicContent block.
        /// </summary>
        private ProductPickerDynamicContent ProductPickerDynamicContent
        {
            get { return ((ProductPickerDynamicContent)DynamicContent); }
        }
    }
}
