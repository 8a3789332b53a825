using System;
using System.Collections.ObjectModel;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
    /// <summary>
    /// Represents a collection of <see cref="GroupElement"/> objects.
    /// </summary>
    [Serializable]
    public class GroupElementCollection : Collection<GroupElement>
    {
    }
}
