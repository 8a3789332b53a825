// Stands in for the CMS host framework: a property that holds the URL of an image.
using System;

namespace EPiServer.SpecializedProperties
{
    [Serializable]
    public class PropertyImageUrl : EPiServer.Core.PropertyData
    {
        public Url Url { get; set; }

        public override object Value
        {
            get => Url;
            set => Url = value as Url ?? (value == null ? null : new Url(value.ToString()));
        }

        public override Type PropertyValueType => typeof(Url);
    }
}
