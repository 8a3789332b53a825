/*
 * Declares an obsolete listener contract with two callbacks that each take a sender object and
 * MetaDataEventArgs, one for meta field linking and one for unlinking.
 */
using System;

using EPiServer.Events;
using EPiServer.Events.Clients;
using EPiServer.ServiceLocation;

namespace Mediachase.MetaDataPlus
{
    [Obsolete("This interface is obsoleted and no longer used. Use 'EPiServer.Commerce.MetaDataEventManager' instead. Will remain at least until November 2016.")]
    public interface IMetaDataEventListener
    {
        void MetaFieldLinked(object source, MetaDataEventArgs args);
        /// <summary>
        /// Counterpart to MetaFieldLinked, with the same parameter shape, for unlinking.
        /// </summary>
        void MetaFieldUnlinked(object source, MetaDataEventArgs args);
    }
}
