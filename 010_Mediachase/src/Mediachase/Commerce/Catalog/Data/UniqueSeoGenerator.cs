/*
 * Builds SEO URIs and URL segments from a name. GenerateSeoUri cleans the name with
 * CommerceHelper.CleanUrlField, then appends the language code and the UriExtension.
 * GenerateUriSegment passes the name to the injected segment generator. Either method can insert
 * an eight-character random token, which makes a clash with an existing value unlikely. Subclasses
 * can override the extension, the token or the whole format.
 */
using System;
using EPiServer.Framework;
using EPiServer.ServiceLocation;
using EPiServer.Web;

namespace Mediachase.Commerce.Catalog.Data
{
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Transient)]
    public class UniqueSeoGenerator
    {
        private readonly IUrlSegmentGenerator _urlSegmentGenerator;

        public UniqueSeoGenerator(IUrlSegmentGenerator urlSegmentGenerator)
        {
            _urlSegmentGenerator = urlSegmentGenerator;
        }

        protected virtual string UriExtension
        {
            get
            {
                return ".aspx";
            }
        }

        public virtual string GenerateSeoUri(string name, string languageCode, bool includeRandomToken)
        {
            if (!includeRandomToken)
            {
                // If the name cleans to "red-shirt" and the language is "en", the result is
                // "red-shirt-en.aspx".
                return string.Format("{0}-{1}{2}", Shared.CommerceHelper.CleanUrlField(name, _urlSegmentGenerator), languageCode, UriExtension);
            }

            // The token sits between the name and the language, for example
            // "red-shirt-1a2b3c4d-en.aspx".
            return string.Format("{0}-{1}-{2}{3}", Shared.CommerceHelper.CleanUrlField(name, _urlSegmentGenerator), GetRandomToken(), languageCode, UriExtension);
        }

        public virtual string GenerateUriSegment(string name, bool includeRandomToken)
        {
            if (!includeRandomToken)
            {
                return _urlSegmentGenerator.Create(name);
            }
            return string.Format("{0}-{1}", _urlSegmentGenerator.Create(name), GetRandomToken());
        }

        protected virtual string GetRandomToken()
        {
            // The "N" format gives 32 hex digits with no hyphens, and only the first eight are
            // kept.
            return Guid.NewGuid().ToString("N").Substring(0, 8);
        }
    }
}
