// Stands in for the CMS host framework: an object that carries its own identity in the dynamic data store.
namespace EPiServer.Data.Dynamic
{
    public interface IDynamicData
    {
        /// <summary>Gets or sets the identity; the store sets it on first save.</summary>
        Identity Id { get; set; }
    }
}
