/*
 * Reads the average rating of a catalog product and shows it as a raw value, a percentage of a
 * five-point scale or a two-digit rounded code. GetAverageRated loads the entry's catalog DTO and
 * asks for the product's Guid. It then passes that Guid as a string, with the first entry row's
 * id, to the rating delegate. GetPercentageOfRating goes through the average delegate, which the
 * parameterless constructor points back at GetAverageRated. Each constructor fills only some
 * delegates, so a method works only when the delegates it calls were supplied.
 */
using System;
using System.Globalization;
using System.Xml.Serialization;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Commerce.Website.Helpers;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Security;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Business.Commerce.Objects;
using EPiServer.Business.Commerce.Services;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Common.Rating;
using CatalogContext = Mediachase.Commerce.Catalog.CatalogContext;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    public class RatingHelper
    {
        readonly Func<string, CatalogEntryDto> _getCatalogEntryDataObject;
        readonly Func<string, int, RatingMessage> _getRatingValue;
        readonly Func<string, double> _getAverageRated;
        readonly Func<string, Guid> _getProductGuid;

        public RatingHelper(Func<string, CatalogEntryDto> getCatalogEntryDataObject, Func<string, double> getAverageRated)
        {
            _getCatalogEntryDataObject = getCatalogEntryDataObject;
            _getAverageRated = getAverageRated;
        }

        public RatingHelper(Func<string, CatalogEntryDto> getCatalogEntryDataObject, Func<string, int, RatingMessage> getRatingValue, Func<string, double> getAverageRated, Func<string, Guid> getProductGuid)
        {
            _getCatalogEntryDataObject = getCatalogEntryDataObject;
            _getRatingValue = getRatingValue;
            _getAverageRated = getAverageRated;
            _getProductGuid = getProductGuid;
        }

        public RatingHelper(Func<string, CatalogEntryDto> getCatalogEntryDataObject, Func<string, int, RatingMessage> getRatingValue, Func<string, Guid> getProductGuid)
        {
            _getCatalogEntryDataObject = getCatalogEntryDataObject;
            _getRatingValue = getRatingValue;
            _getProductGuid = getProductGuid;
        }

        public RatingHelper(Func<string, CatalogEntryDto> getCatalogEntryDataObject, Func<string, int, RatingMessage> getRatingValue)
        {
            _getCatalogEntryDataObject = getCatalogEntryDataObject;
            _getRatingValue = getRatingValue;
        }

        /// <summary>
        /// Reads the entry from the catalog and the average of the ratings given to its product
        /// entity from the community's rating store.
        /// </summary>
        public RatingHelper()
        {
            _getCatalogEntryDataObject = code => CatalogContext.Current.GetCatalogEntryDto(code);
            _getProductGuid = code => new ProductHelper().GetProductGuid(code);
            _getRatingValue = (pageId, catalogEntryId) => new RatingMessage
                {
                    AverageValue = RatingHandler.Instance.GetRatingAverage(ProductEntityHandler.Instance.GetEntity(new Guid(pageId), catalogEntryId))
                };
            _getAverageRated = GetAverageRated;
        }

        public virtual double GetAverageRated(string productCode)
        {
            CatalogEntryDto dataObject = _getCatalogEntryDataObject(productCode);
            // No DTO, no entry table or an empty one gives 0 without calling the Guid or rating
            // delegates.
            if (dataObject == null || dataObject.CatalogEntry == null || dataObject.CatalogEntry.Count == 0)
                return 0;

            var guid = _getProductGuid(productCode);
            return _getRatingValue(guid.ToString(), dataObject.CatalogEntry[0].CatalogEntryId).AverageValue;
        }

        public virtual string GetPercentageOfRating(string productCode, int percentDecimalDigits)
        {
            // A new en-US instance is changed here, so shared culture data stays as it is.
            var numberFormat = new CultureInfo("en-us", true).NumberFormat;
            numberFormat.PercentDecimalDigits = percentDecimalDigits;
            // The average is divided by a top score of 5, e.g. 4 with one decimal digit gives 0.8,
            // shown as 80.0 with a percent sign.
            return (_getAverageRated(productCode) / 5d).ToString("P", numberFormat);
        }

        public virtual string GetRoundedRating(string entryId)
        {
            if (string.IsNullOrEmpty(entryId))
            {
                return string.Empty;
            }

            // Calls the virtual GetAverageRated directly, not the average delegate, and rounds
            // through the GetRound05AverageRated extension.
            var averageRated = GetAverageRated(entryId).GetRound05AverageRated();

            // The rounded value times ten is written with at least two digits, e.g. 3.5 gives 35
            // and 0 gives 00.
            return string.Format(CultureInfo.InvariantCulture, "{0:00}", averageRated * 10);
        }
    }
}
