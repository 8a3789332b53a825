/*
 * An AssociationItem that also carries a sale price string.
 */
namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class WouldLikeItem : AssociationItem
    {
        public string SalePrice { get; set; }
    }
}
