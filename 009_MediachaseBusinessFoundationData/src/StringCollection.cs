namespace Mediachase.BusinessFoundation.Data
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// A named string collection that can be serialized, with no extra behaviour.
    /// </summary>
    [Serializable()]
    public class StringCollection : Collection<String>
    {
        public StringCollection() { }
    }
}
