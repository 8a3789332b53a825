/*
 * Defines the generic content page: a heading, a plain-text description and a rich-text main body,
 * each translated per language and indexed for search.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using System.ComponentModel.DataAnnotations;

    using EPiServer.Core;
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;
    using EPiServer.Web;

    [ContentType(
        DisplayName = "Standard Page", 
        GUID = "07981971-270a-45cc-98ee-0a841ea4392c", 
        Description = "An Welvoria Standard Page", 
        GroupName = "Welvoria", 
        Order = 1700, 
        AvailableInEditMode = true)]
    public class StandardPage : WelvoriaPage
    {
        [CultureSpecific]
        [Display(Name = "Heading", Description = "Page heading", GroupName = "Information", Order = 1)]
        [Searchable]
        public virtual string Heading { get; set; }

        /// <summary>
        /// This Description is the page's own content property. It is separate from the Description
        /// in the ContentType attribute, which only labels the type for editors.
        /// </summary>
        [CultureSpecific]
        [Display(Name = "Description", Description = "Page description", GroupName = "Information", Order = 2)]
        [Searchable]
        public virtual string Description { get; set; }

        /// <summary>
        /// This is the only rich-text field on the type. The editor help text asks for images no
        /// wider than the right-hand area, but nothing here enforces a size.
        /// </summary>
        [Display(
            Name = "MainBody", 
            Description =
                "The contents of this property will be shown in the center of the page, you can use both text and images for layout. Note that images should not be larger than the right area.", 
            GroupName = "Information", 
            Order = 3)]
        [Searchable]
        [CultureSpecific]
        public virtual XhtmlString MainBody { get; set; }
    }
}
