// Stands in for the CMS host framework: the name by which the editor lists a user control that can be placed on a page.
using System;

namespace EPiServer
{
    /// <summary>The name shown for a placeable user control.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class FriendlyNameAttribute : Attribute
    {
        public FriendlyNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
