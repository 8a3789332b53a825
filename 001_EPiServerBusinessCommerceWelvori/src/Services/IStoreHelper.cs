/*
 * Declares the catalog operations on an Entry: its path, display name and thumbnail link, and its
 * current, discount or sale Price, with overloads adding a quantity or main price.
 */
using Mediachase.Commerce.Catalog.Objects;
namespace EPiServer.Business.Commerce.Welvoria.Services
{
    public interface IStoreHelper
    {
        string GetEntryPath(Entry entry);

        string GetEntryDisplayName(Entry entry);

        Price GetCurrentPrice(Entry entry);

        Price GetCurrentPrice(Entry entry, int minQuantity);

        Price GetDiscountPrice(Entry entry);

        Price GetDiscountPrice(Entry entry, Price mainPrice);

        Price GetSalePrice(Entry entry, decimal quantity);

        string GetThumbnailImageLink(Entry entry);
    }
}
