/*
 * Defines a page type that only groups other pages and is not shown itself, adding an editable
 * heading to the shared base page.
 */
using EPiServer.DataAnnotations;
using System.ComponentModel.DataAnnotations;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    [ContentType(GUID = "1ee21b37-4ed9-4a35-a759-b1540de4529a", DisplayName = "Container Page", Description = "Page which will be used as a container, not for displaying", GroupName = "Welvoria", AvailableInEditMode = true, Order = 1300)]
    public class ContainerPage : WelvoriaPage
    {
        #region Public Properties

        /// <summary>
        /// The heading is stored per language and indexed for search.
        /// </summary>
        [Display(Name = "Heading", Description = "Heading", GroupName = "Information", Order = 1)]
        [CultureSpecific]
        [Searchable]
        public virtual string Heading { get; set; }
       
        #endregion
    }
}
