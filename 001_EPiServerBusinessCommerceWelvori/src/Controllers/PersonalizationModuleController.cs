/*
 * Turns catalog associations into display items for a personalization module, using the
 * Accessories filter. Each item carries the entry's code, link, name, thumbnail, sale price and a
 * shortened plain-text description.
 */
using Mediachase.Commerce.Catalog.Objects;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Welvoria.Objects;
using System;
using System.Globalization;

namespace EPiServer.Business.Commerce.Welvoria.Controllers
{
    public class PersonalizationModuleController : AssociationController
    {
        public override string AssociationFilter
        {
            get { return "Accessories"; }
        }

        public override AssociationItem GetAssociationItem(EntryAssociation association)
        {
            // An association without an entry yields an empty item rather than null.
            if (association.Entry == null)
            {
                return new AssociationItem();
            }

            var entry = association.Entry;

            // The sale price is taken for a quantity of 1. The description is cut to 200
            // characters before HTML tags other than br are stripped.
            return new WouldLikeItem
                         {
                             ProductCode = entry.ID,
                             EntryLink = GetFriendlyLink(StoreHelper.GetEntryPath(entry)),
                             DisplayName = StoreHelper.GetEntryDisplayName(entry),
                             ImageLink = StoreHelper.GetThumbnailImageLink(entry),
                             SalePrice =
                                 StoreHelper.GetSalePrice(entry, 1).Money.ToString(),
                             ShortDescription =
                                 Convert.ToString(entry.ItemAttributes["Description"],
                                                  CultureInfo.CurrentCulture).StripPreviewText(
                                                      200).StripHtmlTagsButSkipBRTag(),
                         };
        }
    }
}
