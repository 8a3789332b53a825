using System;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core.Dto;

namespace Mediachase.Commerce.Marketing.Objects
{
    /// <summary>
    /// Defines possible states for usage of a promotion.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public enum PromotionItemRecordStatus
    {
        /// <summary>
        /// The promotion was not yet fully processed. Will eventually change to either Commited or Invalid.
        /// </summary>
        Executing,

        /// <summary>
        /// The promotion was applied.
        /// </summary>
        Commited,

        /// <summary>
        /// The promotion was not used.
        /// </summary>
        Invalid
    }
    
}
