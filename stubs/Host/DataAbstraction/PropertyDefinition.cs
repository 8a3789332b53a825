// Stands in for the CMS host framework: a property of a content type, as its class declares it.
using System;

namespace EPiServer.DataAbstraction
{
    public class PropertyDefinition
    {
        public string Name { get; set; }

        /// <summary>The value type of the class's property.</summary>
        public Type Type { get; set; }

        /// <summary>The property class named by [BackingType]; null when the host picks it from the value type.</summary>
        public Type BackingType { get; set; }

        public string EditCaption { get; set; }

        public string HelpText { get; set; }

        /// <summary>The editor tab: the group name of [Display].</summary>
        public string TabName { get; set; }

        public int FieldOrder { get; set; }

        /// <summary>Whether each language has a value of its own ([CultureSpecific]).</summary>
        public bool LanguageSpecific { get; set; }

        /// <summary>Whether the value is indexed for search: [Searchable], else text values are.</summary>
        public bool Searchable { get; set; }

        /// <summary>Whether editors see the property: false for [ScaffoldColumn(false)].</summary>
        public bool DisplayEditUI { get; set; }

        /// <summary>The editor hint of [UIHint].</summary>
        public string UIHint { get; set; }
    }
}
