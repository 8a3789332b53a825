// Stands in for the CMS host framework: the base of community query criteria. Queries are kept as a
// tree of criteria; each criterion knows the criterion it is assigned to and under which name.
using System;
using System.Collections.Generic;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public abstract class CriterionBase : ICriterion
    {
        private readonly Dictionary<string, object> _parameters = new Dictionary<string, object>();
        private string _assignedName;

        /// <summary>
        /// The criterion or query this criterion is assigned to.
        /// </summary>
        public CriterionBase ParentQuery { get; private set; }

        public string AssignedPropertyPath
        {
            get
            {
                if (_assignedName == null)
                {
                    return null;
                }
                string parentPath = ParentQuery == null ? null : ParentQuery.AssignedPropertyPath;
                return string.IsNullOrEmpty(parentPath) ? _assignedName : parentPath + "." + _assignedName;
            }
        }

        protected T GetParameterValue<T>(string name)
        {
            object value;
            return _parameters.TryGetValue(name, out value) && value != null ? (T)value : default(T);
        }

        protected void SetParameterValue<T>(string name, T value)
        {
            _parameters[name] = value;
        }

        /// <summary>
        /// Stores a child criterion under the name and makes this criterion its parent.
        /// </summary>
        protected void SetCriterion<T>(string name, T criterion) where T : CriterionBase
        {
            Adopt(criterion, name);
            SetParameterValue(name, criterion);
        }

        protected void Adopt(CriterionBase criterion, string name)
        {
            if (criterion != null)
            {
                criterion.ParentQuery = this;
                criterion._assignedName = name;
            }
        }
    }
}
