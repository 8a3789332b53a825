/*
 * Dynamic content block that inserts a chosen catalog entry rendered through a chosen user
 * control. The editor stores a product code and a template path, which round-trip through the
 * State string. At render time GetControl loads the template and, if the template takes commerce
 * context, passes the code to it as the "Code" parameter. An empty template path or an entry that
 * is not available renders an empty control.
 */
using System.Collections;
using System.Collections.Specialized;
using System.Web.UI;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Core;
using EPiServer.DynamicContent;
using EPiServer.Security;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Engine;

namespace EPiServer.Business.Commerce.UI.Edit.ProductPicker.DynamicContent
{
    [DynamicContentPlugIn(
        DisplayName = "Product picker", 
        Description = "Inserts the content of a specified product.",
        Url = "~/Edit/ProductPicker/DynamicContent/ProductPickerSettings.ascx",
        RequiredAccess = AccessLevel.Edit)]
    public class ProductPickerDynamicContent : IDynamicContentControl
    {
        public string ProductCode { get; set; }

        /// <summary>
        /// Looks the entry up by code on every read; an empty code or an entry that is not found
        /// gives an empty string.
        /// </summary>
        public string ProductName
        {
            get
            {
                if (string.IsNullOrEmpty(this.ProductCode))
                    return string.Empty;

                var entry = CatalogContext.Current.GetCatalogEntry(this.ProductCode);
                if (entry != null)
                    return entry.Name;

                return string.Empty;
            }
        }

        public string DisplayTemplatePath { get; set; }

        public Control GetControl(TemplateControl hostPage)
        {						
            // The template path is tested first, so no catalog lookup happens when no template is
            // chosen.
            if (string.IsNullOrEmpty(this.DisplayTemplatePath) || IsExpiredOrUnavailable(this.ProductCode))
                return new Control();

            Control result = hostPage.LoadControl(this.DisplayTemplatePath);
            // Support commerce control attributes
            if (result is IContextUserControl)
            {
                // The block supplies only the entry code; the template loads the rest of the entry
                // itself.
                IDictionary parameters = new ListDictionary { { "Code", this.ProductCode } };
                ((IContextUserControl)result).LoadContext(parameters);
            }
            
			return result;
        }

        private static bool IsExpiredOrUnavailable(string entryCode)
        {
            var entry = CatalogContext.Current.GetCatalogEntry(entryCode);

            return !entry.IsAvailable();
        }

        public string State
        {
            get
            {
                // The code length is written in front so the setter can split the code from the
                // path even when the code contains '|'. For example, code "AB|1" with path
                // "~/T.ascx" gives "4|AB|1~/T.ascx".
                return 
                    ((string.IsNullOrEmpty(ProductCode) ? 0 : ProductCode.Length)).ToString() + "|" + 
                    this.ProductCode + 
                    this.DisplayTemplatePath;
            }
            set
            {
                // The first '|' always ends the numeric prefix. In "4|AB|1~/T.ascx" it is at index
                // 1, so the code is Substring(2, 4) = "AB|1" and the path is the rest. A value
                // without '|' leaves both properties unchanged.
                int startDisplayTemplatePath = value.IndexOf('|');
                if (startDisplayTemplatePath >= 0)
                {
                    var productCodeLength = int.Parse(value.Substring(0, startDisplayTemplatePath));
                    this.ProductCode = value.Substring(startDisplayTemplatePath + 1, productCodeLength);
                    this.DisplayTemplatePath = value.Substring(startDisplayTemplatePath + 1 + productCodeLength);
                }
            }
        }

        public PropertyDataCollection Properties
        {
            get
            {
                return null;
            }
        }
    }
}
