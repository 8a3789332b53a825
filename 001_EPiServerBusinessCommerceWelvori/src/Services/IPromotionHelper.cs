using Mediachase.Commerce.Marketing;

namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Provides access to the promotion context and evaluation.
    /// </summary>
    public interface IPromotionHelper
    {
        /// <summary>
        /// Gets or sets the current promotion context.
        /// </summary>
        PromotionContext PromotionContext { get; set; }

        /// <summary>
        /// Evaluates the promotions with the specified filter.
        /// </summary>
        /// <param name="filter">The promotion filter.</param>
        void Evaluate(PromotionFilter filter);
    }
}
