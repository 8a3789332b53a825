/*
 * Holds the configuration section that names the page used for each display mode of the upload
 * control. Each of the three page settings is a static ConfigurationProperty with a default page
 * name and a StringValidator that requires at least one character. The static constructor gathers
 * all three into one static property collection. The instance accessors read and write them
 * through the base indexer. GetPage maps a FileUploadControlMode value to the matching page, so
 * callers can look up a page without switching on the mode themselves.
 */
using System.Configuration;

namespace Mediachase.FileUploader.Web.Configuration
{
    public class FileUploadControlSection : ConfigurationSection
    {
        static ConfigurationPropertyCollection _properties = null;
        /// <summary>
        /// The StringValidator with minimum length 1 makes an empty value fail validation for this
        /// setting; the same rule is repeated for the two page settings that follow.
        /// </summary>
        static readonly ConfigurationProperty _propEmbeddedModePage = new ConfigurationProperty("embeddedModePage", typeof(string), "uploadembedded.aspx", null, new StringValidator(1), ConfigurationPropertyOptions.None);
        static readonly ConfigurationProperty _propIFrameModePage = new ConfigurationProperty("iframeModePage", typeof(string), "uploadiframe.aspx", null, new StringValidator(1), ConfigurationPropertyOptions.None);
        static readonly ConfigurationProperty _propPopUpModePage = new ConfigurationProperty("popUpModePage", typeof(string), "uploadpopup.aspx", null, new StringValidator(1), ConfigurationPropertyOptions.None);

        /// <summary>
        /// The static constructor has run before any instance is used, so Properties always returns
        /// a collection that already holds the three page properties.
        /// </summary>
        static FileUploadControlSection()
        {
            _properties = new ConfigurationPropertyCollection();

            _properties.Add(_propEmbeddedModePage);
            _properties.Add(_propIFrameModePage);
            _properties.Add(_propPopUpModePage);
        }

        public FileUploadControlSection()
        {
        }

        /// <summary>
        /// Overriding Properties with the prebuilt collection makes the section use these
        /// ConfigurationProperty objects, with their validators and defaults, when it reads and
        /// writes attributes.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [StringValidator(MinLength = 1)]
        [ConfigurationProperty("embeddedModePage", DefaultValue = "uploadembedded.aspx")]
        public string EmbeddedModePage
        {
            get
            {
                return (string)base[_propEmbeddedModePage];
            }

            set
            {
                base[_propEmbeddedModePage] = value;
            }
        }

        [StringValidator(MinLength = 1)]
        [ConfigurationProperty("iframeModePage", DefaultValue = "uploadiframe.aspx")]
        public string IFrameModePage
        {
            get
            {
                return (string)base[_propIFrameModePage];
            }

            set
            {
                base[_propIFrameModePage] = value;
            }
        }

        [StringValidator(MinLength = 1)]
        [ConfigurationProperty("popUpModePage", DefaultValue = "uploadpopup.aspx")]
        public string PopUpModePage
        {
            get
            {
                return (string)base[_propPopUpModePage];
            }

            set
            {
                base[_propPopUpModePage] = value;
            }
        }

        //
        // Utility
        //
        public string GetPage(Mediachase.FileUploader.Web.UI.FileUploadControlMode Mode)
        {
            // For example, Mode PopUp returns PopUpModePage, which is uploadpopup.aspx unless the
            // section sets popUpModePage. Any value other than the three named members, such as an
            // integer cast to the enum, returns an empty string and does not throw.
            switch (Mode)
            {
                case UI.FileUploadControlMode.Embedded:
                    return this.EmbeddedModePage;
                case UI.FileUploadControlMode.IFrame:
                    return this.IFrameModePage;
                case UI.FileUploadControlMode.PopUp:
                    return this.PopUpModePage;
                default:
                    return string.Empty;
            }
        }
    }
}
