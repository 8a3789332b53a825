// Stands in for the CMS host framework: the name under which a user control is offered to editors.
using System;

namespace EPiServer
{
    /// <summary>Gives a class the readable name that the editors' lists show for it.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class FriendlyNameAttribute : Attribute
    {
        public FriendlyNameAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}
