// Stands in for the CMS host framework: one named property value of a content item.
using System;
using EPiServer.Core.PropertySettings;

namespace EPiServer.Core
{
    [Serializable]
    public abstract class PropertyData
    {
        public string Name { get; set; }

        public abstract object Value { get; set; }

        public abstract Type PropertyValueType { get; }

        public virtual bool IsNull => Value == null || (Value is string s && s.Length == 0);

        /// <summary>The control that shows and edits the property; the base gives none.</summary>
        public virtual IPropertyControl CreatePropertyControl() => null;

        /// <summary>
        /// The settings of the given type for this property. No settings are stored in this host, so
        /// they are the type's default values.
        /// </summary>
        public virtual IPropertySettings GetSetting(Type settingsType) =>
            (Activator.CreateInstance(settingsType) as IPropertySettings)?.GetDefaultValues();

        public virtual PropertyData CreateWritableClone() => (PropertyData)MemberwiseClone();

        public override string ToString() => Value?.ToString() ?? string.Empty;

        /// <summary>The value as text fit to show on a web page, HTML-encoded.</summary>
        public virtual string ToWebString() => System.Web.HttpUtility.HtmlEncode(ToString());
    }
}
