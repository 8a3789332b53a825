// Stands in for the CMS host framework: names the editor used for a property type.
using System;

namespace EPiServer.Framework.DataAnnotations
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, Inherited = true)]
    public class EditorHintAttribute : Attribute
    {
        public EditorHintAttribute(string uiHint)
        {
            UIHint = uiHint;
        }

        /// <summary>Gets the editor's name.</summary>
        public string UIHint { get; }
    }
}
