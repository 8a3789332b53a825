namespace Mediachase.MetaDataPlus
{
    using System.Collections.Generic;
    using System.Linq;

    using Mediachase.MetaDataPlus.Configurator;

    /// <summary>
    /// Used to indicate that no fields are required
    /// </summary>
    public class NoRequiredMetaFields : IRequiredMetaFieldCollection
    {
        /// <summary>
        /// Gets all required fields
        /// </summary>
        public IEnumerable<IRequiredMetaField> GetAllRequiredFields()
        {
            // Returns an empty sequence rather than null, so callers can enumerate without a
            // check.
            return Enumerable.Empty<IRequiredMetaField>();
        }

        /// <summary>
        /// Gets all required fields for a specific meta class
        /// </summary>
        public IEnumerable<IRequiredMetaField> GetRequiredFields(MetaClass metaClass)
        {
            return Enumerable.Empty<IRequiredMetaField>();
        }

        /// <summary>
        /// Gets the require meta field instance for a specific meta field
        /// </summary>
        public IRequiredMetaField GetRequiredField(MetaField metaField)
        {
            // Null here means the field is not required, the same result a real collection gives
            // for an unknown field.
            return null;
        }

        /// <summary>
        /// Indicates if a meta field is required for a specific meta class
        /// </summary>
        public bool IsRequiredField(MetaClass metaClass, MetaField metaField)
        {
            // Always false, consistent with both getters returning nothing.
            return false;
        }
    }
}
