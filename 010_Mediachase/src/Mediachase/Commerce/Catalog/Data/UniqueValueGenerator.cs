/*
 * Produces catalog entry and node codes that are not yet stored. It appends an increasing numeric
 * suffix to a normalized name and asks a stored procedure whether each candidate exists. The
 * obsolete SEO URI methods work in a similar way. They build a URI for a language, then look up
 * entries and nodes with that URI and call an optional caller-supplied check. They add an index
 * until no match is found.
 */
using System;
using EPiServer.Framework;
using EPiServer.ServiceLocation;
using EPiServer.Web;
using Mediachase.Commerce.Catalog.Internal;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Catalog.Data
{
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class UniqueValueGenerator
    {
        private readonly ICatalogSystem _catalogContext;
        private readonly IUrlSegmentGenerator _urlSegmentGenerator;
        /// <summary>
        /// This limit is used both to shorten codes and as the size of the NVarChar parameter
        /// passed to the stored procedure.
        /// </summary>
        private const int MaxCodeLength = 100;

        public UniqueValueGenerator(ICatalogSystem catalogContext, IUrlSegmentGenerator urlSegmentGenerator)
        {
            Validator.ThrowIfNull("catalogSystem", catalogContext);
            _catalogContext = catalogContext;
            _urlSegmentGenerator = urlSegmentGenerator;
        }

        public virtual string GenerateCode(string name)
        {
            var index = 1;
            const string indexFormat = "{0}_{1}";
            var normalizedName = Shared.CommerceHelper.NormalizeString(name, _urlSegmentGenerator);
            // The first candidate always ends in "_1", so "shirt" becomes "shirt_1".
            var suggestedEntryCode = string.Format(indexFormat, normalizedName, index);
            if (suggestedEntryCode.Length > MaxCodeLength)
            {
                // A long name loses its end here. For a name of 100 or more characters, the "_1"
                // suffix is cut off entirely.
                suggestedEntryCode = suggestedEntryCode.Substring(0, MaxCodeLength); // Length truncate
            }
            // Each loop pass makes one database call, so the order is "shirt_1", then "shirt_2",
            // and so on until a free code is found.
            while (CheckExistEntryNodeByCode(suggestedEntryCode))
            {
                // This is the room left for the name after "_" and the digits of the current
                // index. With index 1 it is 100 − 1 − 1 = 98, so "name_2" fits in 100 characters.
                var suffixLength = MaxCodeLength - index.ToString().Length - 1;
                if (normalizedName.Length > suffixLength)
                {
                    normalizedName = normalizedName.Substring(0, suffixLength);
                }
                suggestedEntryCode = string.Format(indexFormat, normalizedName, ++index);
            }

            return suggestedEntryCode;
        }

        internal virtual bool CheckExistEntryNodeByCode(string code)
        {
            DataCommand command = CatalogDataHelper.CreateDataCommand();
            command.CommandText = "calretec_CheckExistEntryNodeByCode";
            command.Parameters = new DataParameters();
            command.Parameters.Add(new DataParameter("EntryNodeCode", code, DataParameterType.NVarChar, MaxCodeLength));
            // The procedure returns a single scalar, which is unboxed to bool. True means the code
            // is already in use.
            return (bool)DataService.ExecuteScalar(command).Scalar;
        }

        [Obsolete("In order to improve the performance when saving Entry/Node, we have introduced the UniqueSeoGenerator, which generates Uri and Uri segment, and guarantees uniqueness. So use, overwrite UniqueSeoGenerator instead. This method will be removed in version 10.")]
        internal string GenerateSeoUri(string name, string languageCode, Func<string, bool> additionalValidator)
        {
            if (additionalValidator == null)
            {
                // A null check is replaced with one that accepts every candidate, so only the
                // entry and node lookups decide.
                additionalValidator = (x) => true;
            }

            name = Shared.CommerceHelper.NormalizeString(name, _urlSegmentGenerator);
            var suggestedNodeUri = SuggestSeoUri(name, languageCode, 0, null);
            var index = 1;
            // A candidate is rejected if the extra check refuses it, or if any entry or node in
            // this language already uses the URI.
            while (!additionalValidator(suggestedNodeUri) ||
                _catalogContext.GetCatalogEntryByUriDto(suggestedNodeUri, languageCode).CatalogEntry.Count > 0 ||
                _catalogContext.GetCatalogNodeDto(suggestedNodeUri, languageCode).CatalogNode.Count > 0)
            {
                // Retries start at index 1, so "shirt-en.aspx" is followed by "shirt-1-en.aspx",
                // then "shirt-2-en.aspx".
                suggestedNodeUri = SuggestSeoUri(name, languageCode, index, suggestedNodeUri);
                index++;
            }
            return suggestedNodeUri;
        }

        [Obsolete("In order to improve the performance when saving Entry/Node, we have introduced the UniqueSeoGenerator, which generates Uri and Uri segment, and guarantees uniqueness. So use, overwrite UniqueSeoGenerator instead. This method will be removed in version 10.")]
        internal string SuggestSeoUri(string name, string languageCode, int index, string duplicateUrl)
        {
            // Any non-empty duplicateUrl turns on the indexed format. Its actual content is never
            // used.
            if (!String.IsNullOrEmpty(duplicateUrl))
            {
                return string.Format("{0}-{1}-{2}.aspx", Shared.CommerceHelper.CleanUrlField(name, _urlSegmentGenerator), index, languageCode);
            }
            return string.Format("{0}-{1}.aspx", Shared.CommerceHelper.CleanUrlField(name, _urlSegmentGenerator), languageCode);
        }
    }
}
