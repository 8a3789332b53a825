// Stands in for the CMS host framework: settings of the dynamic data store kept for a class.
using System;

namespace EPiServer.Data.Dynamic
{
    /// <summary>
    /// The in-memory store keeps whole objects, so there is no stored schema to remap: a change of
    /// the class's properties needs nothing done, whatever <see cref="AutomaticallyRemapStore"/> says.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class EPiServerDataStoreAttribute : Attribute
    {
        /// <summary>Gets or sets whether the store follows changes of the class's properties.</summary>
        public bool AutomaticallyRemapStore { get; set; }
    }
}
