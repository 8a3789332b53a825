// Stands in for the CMS host framework: a reference to a content item (id, version and provider).
using System;
using System.Globalization;

namespace EPiServer.Core
{
    /// <summary>
    /// Refers to a content item by its id, optionally a version (work id) and the provider that holds it.
    /// Written as "id", "id_workid", "id__provider" or "id_workid_provider".
    /// </summary>
    [Serializable]
    public class ContentReference : IEquatable<ContentReference>
    {
        public static readonly ContentReference EmptyReference = new ContentReference(0);

        public ContentReference(int contentID)
            : this(contentID, 0, null)
        {
        }

        public ContentReference(int contentID, string providerName)
            : this(contentID, 0, providerName)
        {
        }

        /// <summary>Makes the reference written in the text; see <see cref="Parse"/>.</summary>
        public ContentReference(string complexReference)
        {
            if (!TryParseParts(complexReference, out var id, out var workId, out var provider))
            {
                throw new FormatException("Not a valid content reference: " + complexReference);
            }
            ID = id;
            WorkID = workId;
            ProviderName = provider;
        }

        public ContentReference(int contentID, int versionID, string providerName)
        {
            ID = contentID;
            WorkID = versionID;
            ProviderName = string.IsNullOrEmpty(providerName) ? null : providerName;
        }

        public ContentReference(int contentID, int versionID, string providerName, bool getPublishedOrLatest)
            : this(contentID, versionID, providerName)
        {
            GetPublishedOrLatest = getPublishedOrLatest;
        }

        public int ID { get; private set; }

        public int WorkID { get; private set; }

        public string ProviderName { get; private set; }

        public bool GetPublishedOrLatest { get; private set; }

        public bool IsExternalProvider => !string.IsNullOrEmpty(ProviderName);

        /// <summary>The root of the content tree.</summary>
        public static PageReference RootPage { get; } = new PageReference(1);

        /// <summary>The waste basket that deleted content is moved to.</summary>
        public static PageReference WasteBasket { get; } = new PageReference(2);

        /// <summary>The start page of the current site.</summary>
        public static PageReference StartPage
        {
            get
            {
                var startPage = EPiServer.Web.SiteDefinition.Current.StartPage;
                return ContentReference.IsNullOrEmpty(startPage) ? PageReference.EmptyReference : startPage as PageReference ?? new PageReference(startPage);
            }
        }

        public static bool IsNullOrEmpty(ContentReference contentLink) => contentLink == null || contentLink.ID == 0;

        public static ContentReference Parse(string complexReference)
        {
            if (!TryParse(complexReference, out var result))
            {
                throw new FormatException("Not a valid content reference: " + complexReference);
            }
            return result;
        }

        public static bool TryParse(string complexReference, out ContentReference result)
        {
            result = null;
            if (!TryParseParts(complexReference, out var id, out var workId, out var provider))
            {
                return false;
            }
            result = new ContentReference(id, workId, provider);
            return true;
        }

        internal static bool TryParseParts(string complexReference, out int id, out int workId, out string provider)
        {
            id = 0;
            workId = 0;
            provider = null;
            if (string.IsNullOrEmpty(complexReference))
            {
                return false;
            }
            var parts = complexReference.Split(new[] { '_' }, 3);
            if (!int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out id))
            {
                return false;
            }
            if (parts.Length > 1 && parts[1].Length > 0 && !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out workId))
            {
                return false;
            }
            if (parts.Length > 2)
            {
                provider = parts[2].Length > 0 ? parts[2] : null;
            }
            return true;
        }

        /// <summary>Compares id and provider, not the version.</summary>
        public bool CompareToIgnoreWorkID(ContentReference contentReference) =>
            contentReference != null && ID == contentReference.ID && string.Equals(ProviderName, contentReference.ProviderName);

        public ContentReference ToReferenceWithoutVersion() => new ContentReference(ID, 0, ProviderName);

        public bool Equals(ContentReference other) =>
            !ReferenceEquals(other, null) && ID == other.ID && WorkID == other.WorkID && string.Equals(ProviderName, other.ProviderName);

        public override bool Equals(object obj) => Equals(obj as ContentReference);

        public override int GetHashCode() => (ID * 397) ^ WorkID ^ (ProviderName ?? "").GetHashCode();

        public static bool operator ==(ContentReference x, ContentReference y) => ReferenceEquals(x, null) ? ReferenceEquals(y, null) : x.Equals(y);

        public static bool operator !=(ContentReference x, ContentReference y) => !(x == y);

        public override string ToString()
        {
            var text = ID.ToString(CultureInfo.InvariantCulture);
            if (WorkID != 0)
            {
                text += "_" + WorkID.ToString(CultureInfo.InvariantCulture);
            }
            if (IsExternalProvider)
            {
                text += (WorkID != 0 ? "_" : "__") + ProviderName;
            }
            return text;
        }
    }
}
