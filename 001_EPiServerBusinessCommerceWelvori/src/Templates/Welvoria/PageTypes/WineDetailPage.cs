/*
 * Defines the wine detail page type, which carries one hidden string, ec, and opts out of search
 * indexing through ISearchable.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using System.ComponentModel.DataAnnotations;

    using EPiServer.Core;
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;
    using EPiServer.Search;

    [ContentType(
        DisplayName = "Wine Detail Page", 
        GUID = "d888c328-af10-4dc9-9a30-7b0c3b92c416", 
        Description = "List all product details", 
        GroupName = "Welvoria", 
        Order = 300, 
        AvailableInEditMode = true)]
    public class WineDetailPage : WelvoriaPage, ISearchable
    {
        /// <summary>
        /// ScaffoldColumn(false) keeps ec out of the edit form, so only code sets it, with a
        /// separate value per language.
        /// </summary>
        [CultureSpecific]
        [Display(Name = "ec", Description = "", GroupName = "Information", Order = 1)]
        [Searchable(false)]
        [ScaffoldColumn(false)]
        public virtual string ec { get; set; }

        /// <summary>
        /// A constant false means the page is never indexed and its children are not re-indexed.
        /// </summary>
        public bool IsSearchable { get { return false; } }
        
        public bool AllowReIndexChildren { get { return false; } }
    }
}
