using System;
using System.Collections.Generic;
using System.Linq;
using EPiServer.Core;
using EPiServer.Framework;
using EPiServer.Logging;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Extensions;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// Provides methods for converting between <see cref="ContentReference"/> and the catalog's internal identity scheme.
    /// </summary>
    [ServiceConfiguration]
    public class ReferenceConverter
    {
        private readonly EntryIdentityResolver _entryIdentityResolver;
        private readonly NodeIdentityResolver _nodeIdentityResolver;
        [NonSerialized]
        private static readonly ILogger _log = EPiServer.Logging.LogManager.GetLogger(typeof(ReferenceConverter));
        /// <summary>
        /// Content ids carry the content type in the top 2 bits and the object id in the low 30
        /// bits, so object ids must stay below 1073741824 or they spill into the type bits.
        /// </summary>
        private const int InformationBitCount = 30;
        private const int InformationBitMask = 0x3fffffff;
        private const int RootId = 1;

        /// <summary>
        /// The catalog content provider's resource key.
        /// </summary>
        public const string CatalogProviderKey = "CatalogContent";

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceConverter" /> class.
        /// </summary>
        /// <param name="entryIdentityResolver">The entry identity resolver.</param>
        /// <param name="nodeIdentityResolver">The node identity resolver.</param>
        public ReferenceConverter(EntryIdentityResolver entryIdentityResolver, NodeIdentityResolver nodeIdentityResolver)
        {
            _entryIdentityResolver = entryIdentityResolver;
            _nodeIdentityResolver = nodeIdentityResolver;
        }

        /// <summary>
        /// Gets the link for the catalog root node.
        /// </summary>
        public virtual ContentReference GetRootLink()
        {
            // Root is object id 1 with the root content type and version 0.
            return GetContentLink(RootId, CatalogContentType.Root, 0);
        }

        /// <summary>
        /// Gets a <see cref="ContentReference"/> for a given catalog object.
        /// </summary>
        /// <param name="objectId">The catalog object's id.</param>
        /// <param name="contentType">The type of catalog content.</param>
        /// <param name="versionId">The version id, which for catalog content should always be set to 0.</param>
        /// <returns>A content reference for the specified parameters.</returns>
        public virtual ContentReference GetContentLink(int objectId, CatalogContentType contentType, int versionId)
        {
            // Example: id 42 with a type whose value is 1 gives 1073741824 | 42 = 1073741866. Type
            // values 2 and 3 set the sign bit, giving a negative ID.
            return new ContentReference(objectId | ((int)contentType << InformationBitCount), versionId, CatalogProviderKey);
        }

        /// <summary>
        /// Gets the object id for the catalog object represented by the specified content reference.
        /// </summary>
        /// <param name="contentLink">A content reference representing a catalog node, entry or association.</param>
        /// <returns>The object id of the catalog object represented by the specified content reference.</returns>
        public virtual int GetObjectId(ContentReference contentLink)
        {
            Validator.ThrowIfNull(nameof(contentLink), contentLink);
            // Masking drops the type bits: 1073741866 & 0x3fffffff = 42.
            return contentLink.ID & InformationBitMask;
        }

        /// <summary>
        /// Gets the catalog content type for the specified content reference.
        /// </summary>
        /// <param name="contentLink">A reference to a catalog node, entry or association.</param>
        /// <returns>The type of catalog content that the given content link represents.</returns>
        public virtual CatalogContentType GetContentType(ContentReference contentLink)
        {
            Validator.ThrowIfNull(nameof(contentLink), contentLink);
            // Unsigned shift stops a negative ID from sign-extending, so a type value of 2 reads
            // back as 2, not -2.
            return (CatalogContentType)(contentLink.ID >>> InformationBitCount);
        }

        /// <summary>
        /// Gets a <see cref="ContentReference"/> for the catalog node or entry represented by the provided code.
        /// </summary>
        /// <param name="code">The code identifying a catalog node or entry.</param>
        /// <returns>The <see cref="ContentReference"/> representing the specified catalog node or entry.</returns>
        /// <remarks>
        /// This method might execute database queries.
        /// </remarks>
        public virtual ContentReference GetContentLink(string code)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod(nameof(GetContentLink), code);
            }
            Validator.ThrowIfNull(nameof(code), code);

            // Entries are tried first, so a code shared by an entry and a node resolves to the
            // entry; if neither matches, an empty reference is returned.
            var entryReference = GetLinkForEntry(code);
            if (!ContentReference.IsNullOrEmpty(entryReference))
            {
                return entryReference;
            }

            return GetLinkForNode(code);
        }

        /// <summary>
        /// This method returns the inverse of <see cref="GetContentLinks(IEnumerable{string},CatalogContentType)"/>.
        /// </summary>
        /// <param name="contentLinks">A collection of content refernces to convert into codes.</param>
        /// <returns>A Dictionary mapping <paramref name="contentLinks"/> to codes</returns>
        /// <remarks>If any Content Reference in <paramref name="contentLinks"/> isn't recognized as a valid code, it will be excluded from the result.</remarks>
        public virtual IDictionary<ContentReference, string> GetCodes(IEnumerable<ContentReference> contentLinks, CatalogContentType catalogContentType)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod(nameof(GetCodes), contentLinks, catalogContentType);
            }
            Validator.ThrowIfNull(nameof(contentLinks), contentLinks);

            IDictionary<int, string> codes;
            switch (catalogContentType)
            {
                case CatalogContentType.CatalogEntry:
                    // Ids are taken by masking only, so each link's own type bits are not checked
                    // against catalogContentType.
                    codes = _entryIdentityResolver.GetCodesByIds(contentLinks.Select(x => GetObjectId(x)));
                    break;
                case CatalogContentType.CatalogNode:
                    codes = _nodeIdentityResolver.GetCodesByIds(contentLinks.Select(x => GetObjectId(x)));
                    break;
                default:
                    throw new ArgumentException(catalogContentType.ToString() + " is invalid in this operation, only entries and nodes have codes.", nameof(catalogContentType));
            }
            // Result keys are rebuilt with version 0, and ids the resolver did not find are
            // missing from the result.
            return codes.ToDictionary(x => GetContentLink(x.Key, catalogContentType, 0), x => x.Value);
        }

        /// <summary>
        /// Gets a <see cref="ContentReference"/> for the catalog node or entry represented by the provided code.
        /// </summary>
        /// <param name="code">The code identifying a catalog node or entry.</param>
        /// <param name="type">The catalog content type of the specified code.</param>
        /// <returns>The <see cref="ContentReference"/> representing the specified catalog node or entry.</returns>
        /// <remarks>
        /// This method may execute database queries.
        /// </remarks>
        public virtual ContentReference GetContentLink(string code, CatalogContentType type)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod(nameof(GetContentLink), code, type);
            }
            Validator.ThrowIfNull(nameof(code), code);

            switch (type)
            {
                case CatalogContentType.CatalogEntry:
                    return GetLinkForEntry(code);
                case CatalogContentType.CatalogNode:
                    return GetLinkForNode(code);
                default:
                    throw new ArgumentException(type.ToString() + " is invalid in this operation, only entries and nodes have codes.", nameof(type));
            }
        }

        /// <summary>
        /// Resolves, in the most efficient way possible, codes into content links.
        /// </summary>
        /// <param name="codes">A collection of codes to resolve.</param>
        /// <returns>A Dictionary mapping <paramref name="codes"/> to ContentReferences</returns>
        /// <remarks>
        /// Retrieving the codes first avoids race conditions that could occur if codes
        /// consisting of digits were allowed. It also allows efficient batch resolution.
        /// Resolving specific CatalogContentTypes should be preferred as this method
        /// will have to retrieve both entries and nodes instead of just one.
        /// </remarks>
        public virtual IDictionary<string, ContentReference> GetContentLinks(IEnumerable<string> codes)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod(nameof(GetContentLinks), codes);
            }
            // Cache passes for both types run before any database pass, and each pass sees only
            // codes still unresolved, so cached codes never reach the database and entries win
            // over nodes.
            var ret = new Dictionary<string, ContentReference>();
            // Duplicate codes collapse into one lookup; a null collection throws here.
            var workingCodes = new HashSet<string>(codes);

            //Resolve entries from cache
            CodesToContentLinks(workingCodes, _entryIdentityResolver.GetIdsFromCache, CatalogContentType.CatalogEntry, ret);
            //Resolve nodes from cache
            CodesToContentLinks(workingCodes, _nodeIdentityResolver.GetIdsFromCache, CatalogContentType.CatalogNode, ret);

            //Resolve entries from database
            CodesToContentLinks(workingCodes, _entryIdentityResolver.GetIdsByCodes, CatalogContentType.CatalogEntry, ret);
            //Resolve nodes from database
            CodesToContentLinks(workingCodes, _nodeIdentityResolver.GetIdsByCodes, CatalogContentType.CatalogNode, ret);

            return ret;
        }

        /// <summary>
        /// Returns a dictionary with the ContentReferences that corresponds to the given codes.
        /// </summary>
        /// <param name="codes">The codes to look for.</param>
        /// <param name="type">The type of codes.</param>
        /// <returns>A Dictionary mapping each content refernce to a code</returns>
        public virtual IDictionary<string, ContentReference> GetContentLinks(IEnumerable<string> codes, CatalogContentType type)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod(nameof(GetContentLinks), codes, type);
            }
            Validator.ThrowIfNull(nameof(codes), codes);
            Validator.ThrowIfNull(nameof(type), type);

            switch (type)
            {
                case CatalogContentType.CatalogEntry:
                    return GetLinksForEntries(codes);
                case CatalogContentType.CatalogNode:
                    return GetLinksForNodes(codes);
                default:
                    throw new ArgumentException(type.ToString() + " is invalid in this operation, only entries and nodes have codes.", nameof(type));
            }
        }

        /// <summary>
        /// Returns the code of the specified content reference.
        /// </summary>
        /// <param name="contentLink">The content reference to get the code of.</param>
        /// <returns>The code of the specified content link.</returns>
        public virtual string GetCode(ContentReference contentLink)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod(nameof(GetCode), contentLink);
            }
            Validator.ThrowIfNull(nameof(contentLink), contentLink);

            string code;
            var contentType = GetContentType(contentLink);
            switch (contentType)
            {
                case CatalogContentType.CatalogEntry:
                    // An unknown id yields null instead of throwing.
                    if (_entryIdentityResolver.TryResolve(GetObjectId(contentLink), out code) == false)
                    {
                        return null;
                    }
                    return code;
                case CatalogContentType.CatalogNode:
                    if (_nodeIdentityResolver.TryResolve(GetObjectId(contentLink), out code) == false)
                    {
                        return null;
                    }
                    return code;
                default:
                    // Only entries and nodes have codes; every other content type throws.
                    throw new ArgumentException("A catalog content reference of type " + contentType.ToString() + " is invalid in this operation, only entries and nodes have codes.", nameof(contentLink));

            }
        }

        public virtual IEnumerable<string> GetCodes(IEnumerable<Guid> contentGuids)
        {
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod(nameof(GetCodes), contentGuids);
            }

            // Only the entry resolver is consulted, and only the codes are returned, so the
            // pairing with each input GUID is lost.
            return _entryIdentityResolver.GetCodesByGuids(contentGuids).Values;
        }

        private ContentReference GetLinkForEntry(string code)
        {
            int id;
            if (_entryIdentityResolver.TryResolve(code, out id))
            {
                return GetContentLink(id, CatalogContentType.CatalogEntry, 0);
            }

            // Empty reference, not null, matching the IsNullOrEmpty check in
            // GetContentLink(string).
            return ContentReference.EmptyReference;
        }

        private IDictionary<string, ContentReference> GetLinksForEntries(IEnumerable<string> codes)
        {
            // Codes the resolver does not find are left out of the result.
            return _entryIdentityResolver.GetIdsByCodes(codes)
                .ToDictionary(codeId => codeId.Key, codeId => GetContentLink(codeId.Value, CatalogContentType.CatalogEntry, 0));
        }

        private ContentReference GetLinkForNode(string code)
        {
            int id;
            if (_nodeIdentityResolver.TryResolve(code, out id))
            {
                return GetContentLink(id, CatalogContentType.CatalogNode, 0);
            }

            return ContentReference.EmptyReference;
        }

        private IDictionary<string, ContentReference> GetLinksForNodes(IEnumerable<string> codes)
        {
            return _nodeIdentityResolver.GetIdsByCodes(codes)
                .ToDictionary(codeId => codeId.Key, codeId => GetContentLink(codeId.Value, CatalogContentType.CatalogNode, 0));
        }

        /// <summary>
        /// Each found code is removed from workingCodes so later passes skip it and Add never meets
        /// a duplicate key; an empty set returns before any lookup.
        /// </summary>
        private void CodesToContentLinks(HashSet<string> workingCodes, Func<IEnumerable<string>, IDictionary<string, int>> getIds, CatalogContentType catalogType, IDictionary<string, ContentReference> contentLinks)
        {
            if (!workingCodes.Any())
            {
                return;
            }

            foreach (var found in getIds(workingCodes))
            {
                workingCodes.Remove(found.Key);
                contentLinks.Add(found.Key, GetContentLink(found.Value, catalogType, 0));
            }
        }
    }
}
