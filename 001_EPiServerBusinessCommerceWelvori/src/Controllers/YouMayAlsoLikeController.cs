/*
 * Builds the "you may also like" items for a product from its CrossSell associations and decides
 * whether that tab should appear at all. The base AssociationController gets the association name
 * from AssociationFilter and gets each item from GetAssociationItem, using the store helper,
 * rating helper and URL resolver that the constructors hand on to it. IsTabVisible is static and
 * checks the same "CrossSell" name on its own, so it can be called before any controller exists.
 */
using System;
using System.Globalization;
using System.Linq;
using EPiServer.Business.Commerce.Welvoria.Helpers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Services;
using EPiServer.Business.Commerce.Extensions;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class YouMayAlsoLikeController : AssociationController
    {
        public YouMayAlsoLikeController()
        {
        }

        /// <summary>
        /// Hands every dependency to the base class, so tests can replace the entry lookup and URL
        /// resolution.
        /// </summary>
        public YouMayAlsoLikeController(Func<string, CatalogEntryResponseGroup, Entry> getCatalogEntry, IStoreHelper storeHelper, ILanguageManager languageManager, RatingHelper ratingHelper, Func<string, string> resolveUrlBySettings)
            : base(getCatalogEntry, storeHelper, languageManager, ratingHelper, resolveUrlBySettings)
        {
        }

        public override string AssociationFilter
        {
            get { return "CrossSell"; }
        }

        /// <summary>
        /// An association without a resolved entry yields an item with only its default values
        /// instead of null. Otherwise the link, name, thumbnail and ratings are all keyed on the
        /// associated entry. Convert.ToString turns a missing "Description" attribute into an empty
        /// string, and that text goes through StripPreviewText with 200.
        /// </summary>
        public override AssociationItem GetAssociationItem(EntryAssociation association)
        {
            if (association.Entry == null)
            {
                return new YouMayAlsoLikeItem();
            }

            return new YouMayAlsoLikeItem
                {
                    ProductCode = association.Entry.ID,
                    EntryLink = GetFriendlyLink(StoreHelper.GetEntryPath(association.Entry)),
                    DisplayName = StoreHelper.GetEntryDisplayName(association.Entry),
                    ImageLink = StoreHelper.GetThumbnailImageLink(association.Entry),
                    PercentageRating = RatingHelper.GetPercentageOfRating(association.Entry.ID, 0),
                    RoundedRating = RatingHelper.GetRoundedRating(association.Entry.ID),
                    ShortDescription = Convert.ToString(association.Entry.ItemAttributes["Description"], CultureInfo.CurrentCulture).StripPreviewText(200)
                };
        }

        /// <summary>
        /// Returns true as soon as one CrossSell association holds at least one entry that
        /// IsAvailable accepts, and false for a null entry, no associations or only unavailable
        /// entries.
        /// </summary>
        public static bool IsTabVisible(Entry entry)
        {
            if (entry == null)
            {
                return false;
            }

            Association[] associations = entry.Associations;
            if (associations != null)
            {
                foreach (Association association in associations)
                {
                    if (association.EntryAssociations != null && association.Name == "CrossSell" && association.EntryAssociations.Association.Length > 0)
                    {
                        if (association.EntryAssociations.Association.Any(e => e.Entry.IsAvailable()))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
    }
}
