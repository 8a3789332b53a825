/*
 * Links review comments to product pages and builds comment queries. GetProductPageLink walks from
 * the comment to its commented entity, the product entity, the catalog entry and that entry's URL,
 * then resolves the URL by site settings. It returns "#" at the first step that yields nothing.
 * Each lookup is a delegate: the parameterless constructor wires in the storefront's services, and
 * the other constructor accepts replacements. The static factories build newest-first queries for
 * one author's comments or for several authors' approved comments.
 */
using System;
using System.Collections.Generic;
using EPiServer.Business.Commerce.DynamicEntities;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Extensions;
using EPiServer.Common;
using EPiServer.Common.Comments;
using EPiServer.Common.Queries;
using EPiServer.Common.Sorting;
using EPiServer.Data.Entity;
using log4net;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using ICriterion = EPiServer.Common.Queries.ICriterion;

namespace EPiServer.Business.Commerce.Welvoria.Helpers
{
    public class ReviewHelper
    {
        private static readonly ILog _log = LogManager.GetLogger(typeof(ReviewHelper));

        private Func<Guid, int, ProductEntity> _getProductEntity;
        private Func<int, CatalogEntryResponseGroup, Entry> _getCatalogEntry;
        private Func<Entry, string> _getEntryUrl;
        private Func<string, string> _resolveUrlBySettings;
        /// <summary>
        /// By default this is the private GetEntity method.
        /// </summary>
        private Func<IComment, IEntity> _getEntity;

        /// <summary>
        /// The storefront's own sources: the product entity store, the catalog, the store's entry
        /// links and the site's URL settings.
        /// </summary>
        public ReviewHelper()
        {
            _getProductEntity = ProductEntityHandler.Instance.GetEntity;
            _getCatalogEntry = Mediachase.Commerce.Catalog.CatalogContext.Current.GetCatalogEntry;
            _getEntryUrl = Mediachase.Commerce.Website.Helpers.StoreHelper.GetEntryUrl;
            _resolveUrlBySettings = UriSupport.ResolveUrlBySettings;
            _getEntity = GetEntity;
        }

        public ReviewHelper(Func<Guid, int, ProductEntity> getProductEntity, Func<int, CatalogEntryResponseGroup, Entry> getCatalogEntry,
            Func<Entry, string> getEntryUrl, Func<string, string> resolveUrlBySettings, Func<IComment, IEntity> getEntity)
        {
            _getProductEntity = getProductEntity;
            _getCatalogEntry = getCatalogEntry;
            _getEntryUrl = getEntryUrl;
            _resolveUrlBySettings = resolveUrlBySettings;
            _getEntity = getEntity;
        }

        /// <summary>
        /// Returns null when either the comment or its CommentedEntity is null.
        /// </summary>
        private IEntity GetEntity(IComment comment)
        {
            if (comment != null && comment.CommentedEntity != null)
                return comment.CommentedEntity.GetEntity();
            return null;
        }

        /// <summary>
        /// Gets the product page link.
        /// </summary>        
        /// <param name="comment">The comment.</param>
        /// <returns></returns>
        public virtual string GetProductPageLink(IComment comment)
        {
            _log.Info("Start GetProductPageLink method");
            // _getEntity is called again below, so it must give a non-null result on both calls
            // for the link to resolve.
            if (comment == null || comment.CommentedEntity == null || (_getEntity(comment) == null))
            {
                _log.Warn("Either comment or CommentedEntity is null, or getEntity(comment) returns null");
                return "#";
            }

            var commentedEntity = comment.CommentedEntity;

            // The product entity is found from the commented entity's UniqueID together with the
            // commented entity's ID.
            var productEntity = _getProductEntity(_getEntity(comment).UniqueID, commentedEntity.ID);
            if (productEntity == null)
            {
                _log.Warn("Cannot get product entity related to the comment");
                return "#";
            }

            // Requests the entry with the full catalog entry response group.
            var theCatalogEntry = _getCatalogEntry(productEntity.CatalogEntryId, new CatalogEntryResponseGroup(
                                                                           CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull));
            if (theCatalogEntry == null)
            {
                _log.Warn("Cannot get catalog entry related to the comment");
                return "#";
            }

            _log.Info("GetProductPageLink function completed successfully");
            // The store's entry URL is passed through the settings-based resolver before it is
            // returned.
            return _resolveUrlBySettings(_getEntryUrl(theCatalogEntry));            
        }

        /// <summary>
        /// Creates a comment query.
        /// </summary>        
        /// <returns></returns>
        public static CommentQuery CreateCommentQuery(string userEmail)
        {
            // Returns null for a null or empty email, so callers must check the result before
            // running it.
            if (string.IsNullOrEmpty(userEmail))
                return null;

            var query = new CommentQuery
                            {
                                Created = new DateTimeCriterion(),
                                Status = new EntityStatusCriterion { Value = EntityStatus.Approved | EntityStatus.Pending },
                                Author = new AuthorCriterion { Email = new StringCriterion { Value = userEmail } }
                            };

            // The empty Created criterion exists so the results can be sorted newest first.
            query.OrderBy.Add(new CriterionSortOrder(query.Created, SortingDirection.Descending));
            return query;
        }
        
        /// <summary>
        /// Creates a comment query.
        /// </summary>        
        /// <returns></returns>
        public static CommentQuery CreateCompanyCommentQuery(IEnumerable<string> userEmails)
        {
            // Returns null only for a null sequence; an empty sequence gives a query with no email
            // values, and the wildcard criterion then renders an empty string.
            if (userEmails == null)
                return null;          

            var query = new CommentQuery
            {
                Created = new DateTimeCriterion(),
                Status = new EntityStatusCriterion { Value = EntityStatus.Approved },
                Author = new AuthorCriterion { Email = new StringCriterion { Includes = new CustomWildcardStringInCriterion() } }
            };

            foreach (var email in userEmails)
            {
                query.Author.Email.Includes.Values.Add(email);
            }
            query.OrderBy.Add(new CriterionSortOrder(query.Created, SortingDirection.Descending));

            return query;
        }
    }
}
