/*
 * One facet value, with its key, its group's name and key, and a count.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects.FacetedBrowsing
{
    public class FilterItem
    {
        public string GroupName { get; set; }
        public string GroupKey { get; set; }
        public string Name { get; set; }
        public string Key { get; set; }
        public int Count { get; set; }
    }
}
