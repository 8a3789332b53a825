/*
 * Declares a configuration element that pairs a file extension with a content type name. It uses
 * the programmatic configuration model: the static constructor creates two ConfigurationProperty
 * objects once and registers them in a shared collection that Properties returns. The Extension
 * and Name accessors read and write their values through the base indexer by those same property
 * objects.
 */
using System.Configuration;

namespace Mediachase.FileUploader.Configuration
{
    public class ContentTypeElement : ConfigurationElement
    {
        private static readonly ConfigurationProperty _propExtension;
        private static readonly ConfigurationProperty _propName;
        private static ConfigurationPropertyCollection _properties;

        static ContentTypeElement()
        {
            // Extension is both required and the element key, so in a keyed collection of these
            // elements one extension identifies one entry.
            _propExtension = new ConfigurationProperty("extension", typeof(string), "", ConfigurationPropertyOptions.IsRequired | ConfigurationPropertyOptions.IsKey);
            // Name falls back to application/octet-stream when the attribute is not given.
            _propName = new ConfigurationProperty("name", typeof(string), "application/octet-stream");
            _properties = new ConfigurationPropertyCollection();
            _properties.Add(_propExtension);
            _properties.Add(_propName);
        }

        public ContentTypeElement()
        {
        }

        public ContentTypeElement(string Extension, string Name)
        {
            this.Extension = Extension;
            this.Name = Name;
        }

        /// <summary>
        /// Every instance returns the same static collection, which is filled before any instance
        /// exists because the static constructor runs first.
        /// </summary>
        protected override ConfigurationPropertyCollection Properties
        {
            get { return _properties; }
        }

        [ConfigurationProperty("extension", DefaultValue = "", IsKey = true)]
        public string Extension
        {
            get
            {
                return (string)base[_propExtension];
            }
            set
            {
                base[_propExtension] = value;
            }
        }

        [ConfigurationProperty("name", DefaultValue = "application/octet-stream")]
        public string Name
        {
            get
            {
                return (string)base[_propName];
            }
            set
            {
                base[_propName] = value;
            }
        }
    }
}
