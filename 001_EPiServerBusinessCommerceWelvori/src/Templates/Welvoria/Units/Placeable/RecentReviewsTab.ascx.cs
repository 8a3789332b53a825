namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    /// <summary>
    /// The reviews tab of a product's detail: its script lists and posts the reviews of the entry
    /// through the recent-reviews service at <see cref="RecentReviewsServicePath"/>.
    /// </summary>
    public class RecentReviewsTab : ControlBase
    {
        public int CatalogEntryId { get; set; }

        public string CatalogEntryCode { get; set; }

        public string RecentReviewsServicePath { get; set; }

        public string ExpertReviewImagePath { get; set; }
    }
}
