using System;
using Mediachase.Commerce.Orders.Dto;

namespace Mediachase.Commerce.Orders
{
    /// <summary>
    /// A discount record for one promotion on an order; a null id means the record has never been
    /// stored.
    /// </summary>
    public class PromotionInformation : ICloneable
    {
        /// <summary>
        /// A new record starts without an id and active, so saving it leaves the id column empty.
        /// </summary>
        public PromotionInformation()
        {   
            PromotionInformationId = null;
            IsActive = true;
        }

        /// <summary>
        /// Used when loading stored rows; IsActive stays false here until set by the caller.
        /// </summary>
        public PromotionInformation(int promotionInformationId)
        {   
            PromotionInformationId = promotionInformationId;
        }

        /// <summary>
        /// Gets the promotion information id.
        /// </summary>
        /// <value>The Id.</value>
        public int? PromotionInformationId { get; private set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the saved amount.
        /// </summary>
        /// <value>The saved amount.</value>
        public decimal SavedAmount { get; set; }

        /// <summary>
        /// Gets or sets the content link.
        /// </summary>
        /// <value>The content link.</value>
        public virtual EPiServer.Core.ContentReference ContentLink { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is active.
        /// </summary>
        /// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
        public bool IsActive { get; set; }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // The copy leaves out PromotionInformationId, so it counts as a new record on save;
            // ContentLink is shared, not copied.
            return new PromotionInformation
            {
                Description = this.Description,
                SavedAmount = this.SavedAmount,
                ContentLink = this.ContentLink,
                IsActive = this.IsActive
            };
        }
    }
}
