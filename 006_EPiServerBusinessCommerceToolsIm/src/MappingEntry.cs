namespace EPiServer.Business.Commerce.Tools.ImportAsset
{
    /// <summary>
    /// One row of the mapping file: a product code and the name of its image.
    /// </summary>
    public class MappingEntry
    {
        public string ProductCode { get; set; }
        public string ImageName { get; set; }
    }
}
