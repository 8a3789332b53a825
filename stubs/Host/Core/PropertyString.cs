// Stands in for the CMS host framework: a string property.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class PropertyString : PropertyData
    {
        public virtual string String { get; set; }

        public override object Value
        {
            get => String;
            set => String = value?.ToString();
        }

        public override Type PropertyValueType => typeof(string);
    }
}
