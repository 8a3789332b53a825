using EPiServer.ServiceLocation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.BusinessFoundation.Data.Meta.Configuration
{
    /// <summary>
    /// Bound from the "Commerce" configuration section, so each property name below is also the
    /// setting name read from that section.
    /// </summary>
    [Options(ConfigurationSection = "Commerce")]
    public class MetaObjectOptions
    {

        public bool UseCache { get; set; }

        public bool UseSPOptimization { get; set; }

        /// <summary>
        /// get/set max object in list, default = 1000
        /// </summary>
        public int MaxListObject { get; set; } = 1000;

        /// <summary>
        /// get/set Cache Item Expiration , default = 30
        /// </summary>
        public int CacheItemExpiration { get; set; } = 30;

        /// <summary>
        /// get/set Cache stored procedure for meta list item, default = 10080 (7 days)
        /// </summary>
        public int SPItemExpiration { get; set; } = 10080;

        /// <summary>
        /// get/set MetaObject takes over the object with the name of the node.
        /// </summary>
        public List<MetaObjectInstance> Instances { get; set; } = Enumerable.Empty<MetaObjectInstance>().ToList();

        /// <summary>
        /// Starts as an empty list rather than null, so code that reads Types or Instances can
        /// enumerate them when the section omits them.
        /// </summary>
        public List<MetaObjectType> Types { get; set; } = Enumerable.Empty<MetaObjectType>().ToList();

    }

    /// <summary>
    /// Maps a meta class name to the assembly-qualified type name used for its objects. The default
    /// Type names the base MetaObject.
    /// </summary>
    public class MetaObjectInstance
    {
        private string _metaClass;

        /// <summary>
        /// get/set MetaClass.
        /// </summary>
        /// <value> The MetaClass.</value>
        public string MetaClass
        {
            get
            {
                return _metaClass;
            }
            set
            {
                // Both null and empty are rejected, so an entry that binds must always carry a
                // class name.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("MetaClass");
                }

                _metaClass = value;
            }
        }

        public string Type { get; set; } = "Mediachase.BusinessFoundation.Data.Meta.MetaObject, Mediachase.BusinessFoundation.Data";


    }

    /// <summary>
    /// Names the installer and binder types for one meta type. Both default to assembly-qualified
    /// names, so an entry only needs to override what differs.
    /// </summary>
    public class MetaObjectType
    {
        private string _name;

        /// <summary>
        /// get/set Name.
        /// </summary>
        /// <value> The Name.</value>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("Name");
                }

                _name = value;
            }
        }

        public string Installer { get; set; } = "Mediachase.BusinessFoundation.Data.Meta.Management.DefaultMetaFieldInstaller, Mediachase.BusinessFoundation.Data";

        public string Binder { get; set; } = "Mediachase.BusinessFoundation.Data.Meta.DefaultMetaObjectPropertyBinder, Mediachase.BusinessFoundation.Data";

    }
}
