using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.MetaDataPlus;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.Commerce
{
    public abstract class RequiredMetaFieldBase : IRequiredMetaField
    {
        #region IRequiredMetaField implementation

        public abstract bool UseStandardEditControl { get; }
        public abstract MetaField GetMetaField(MetaDataContext context);

        private readonly HashSet<string> _metaClassNames;


        protected RequiredMetaFieldBase(params string[] metaClassNames)
        {
            // Class names match without regard to case, so "product" and "Product" target the same
            // class.
            _metaClassNames = new HashSet<string>(metaClassNames, StringComparer.OrdinalIgnoreCase);
        }

        public bool IsRequiredForMetaClass(MetaClass metaClass)
        {
            // Only user meta classes can require the field. System classes are never targeted,
            // even when their names match.
            return metaClass.IsUser && IsTargetMetaClass(metaClass);
        }

        #endregion

        /// <summary>
        /// Walks up the parent chain until a name matches or the root is reached. This assumes the
        /// hierarchy has no cycles.
        /// </summary>
        private bool IsTargetMetaClass(MetaClass metaClass)
        {
            //Just include core entity class
            if (_metaClassNames.Contains(metaClass.Name))
                return true;

            //But also respect existing inheritance, e.g. if target is 'Product', 'ElectronicsProduct' will also have a new ExpirationDate field added
            return metaClass.Parent != null && IsTargetMetaClass(metaClass.Parent);
        }
    }
}
