namespace Mediachase.MetaDataPlus
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Mediachase.MetaDataPlus.Configurator;

    /// <summary>
    /// Base class for collections of required meta fields
    /// </summary>
    public abstract class RequiredMetaFieldCollectionBase : IRequiredMetaFieldCollection
    {
        /// <summary>
        /// Keyed by meta field id; two required fields that resolve to the same meta field make the
        /// constructor throw.
        /// </summary>
        private readonly Dictionary<int, IRequiredMetaField> _fields;
        /// <summary>
        /// A cache of the fields required for each meta class id, filled lazily on first request
        /// and never invalidated.
        /// </summary>
        private readonly Dictionary<int, IRequiredMetaField[]> _fieldsByClass;

        /// <summary>
        /// Creates a <see cref="RequiredMetaFieldCollectionBase" /> instance
        /// </summary>
        protected RequiredMetaFieldCollectionBase(MetaDataContext context, params IRequiredMetaField[] requiredFields)
            : this(requiredFields.Select(rf => Tuple.Create(context, rf)))
        {
        }

        /// <summary>
        /// Creates a <see cref="RequiredMetaFieldCollectionBase" /> instance
        /// </summary>
        protected RequiredMetaFieldCollectionBase(params Tuple<MetaDataContext, IRequiredMetaField>[] requiredFields)
            : this((IEnumerable<Tuple<MetaDataContext, IRequiredMetaField>>)requiredFields)
        {
        }

        private readonly object _lock = new object();

        private RequiredMetaFieldCollectionBase(IEnumerable<Tuple<MetaDataContext, IRequiredMetaField>> requiredFields)
        {
            _fields = new Dictionary<int, IRequiredMetaField>();
            foreach (var field in requiredFields)
            {
                // Each meta field is resolved once, with the context supplied for it, while the
                // collection is built.
                var metaField = field.Item2.GetMetaField(field.Item1);
                _fields.Add(metaField.Id, field.Item2);
            }
            _fieldsByClass = new Dictionary<int, IRequiredMetaField[]>();
        }

        /// <summary>
        /// Gets all required fields
        /// </summary>
        public IEnumerable<IRequiredMetaField> GetAllRequiredFields()
        {
            // Returns the live dictionary values, in no guaranteed order.
            return _fields.Values;
        }

        /// <summary>
        /// Gets all required fields for a specific meta class
        /// </summary>
        public IEnumerable<IRequiredMetaField> GetRequiredFields(MetaClass metaClass)
        {
            return DoGetRequiredFields(metaClass);
        }

        /// <summary>
        /// Gets the require meta field instance for a specific meta field
        /// </summary>
        public IRequiredMetaField GetRequiredField(MetaField metaField)
        {
            // An unknown field gives null rather than throwing.
            if (!_fields.TryGetValue(metaField.Id, out IRequiredMetaField requiredField))
            {
                requiredField = null;
            }

            return requiredField;
        }

        /// <summary>
        /// Indicates if a meta field is required for a specific meta class
        /// </summary>
        public bool IsRequiredField(MetaClass metaClass, MetaField metaField)
        {
            // Meta fields are resolved again here using the class's context, not the one used at
            // construction.
            return DoGetRequiredFields(metaClass).Select(rf => rf.GetMetaField(metaClass.Context)).Any(mf => mf.Id == metaField.Id);
        }

        private IEnumerable<IRequiredMetaField> DoGetRequiredFields(MetaClass metaClass)
        {
            // The lookup is made under the lock, which stops two threads from both adding the same
            // class id.
            IRequiredMetaField[] metaClassFields;
            lock (_lock)
            {
                if (!_fieldsByClass.TryGetValue(metaClass.Id, out metaClassFields))
                {
                    // The result is fixed when it is first computed; later changes to what
                    // IsRequiredForMetaClass returns are not seen for that class id.
                    metaClassFields = _fields.Values.Where(f => f.IsRequiredForMetaClass(metaClass)).ToArray();
                    _fieldsByClass.Add(metaClass.Id, metaClassFields);
                }
            }

            return metaClassFields;
        }
    }
}
