/*
 * An association item extended with a percentage rating and a rounded rating, both as strings.
 */
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
    public class YouMayAlsoLikeItem : AssociationItem
    {
        public string PercentageRating { get; set; }

        public string RoundedRating { get; set; }
    }
}
