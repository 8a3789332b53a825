/*
 * Display data for one catalog entry: product code, entry link, name, image link and short
 * description, all held as strings.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class AssociationItem
    {
        public string ProductCode { get; set; }
        public string EntryLink { get; set; }
        public string DisplayName { get; set; }
        public string ImageLink { get; set; }
        public string ShortDescription { get; set; }
    }
}
