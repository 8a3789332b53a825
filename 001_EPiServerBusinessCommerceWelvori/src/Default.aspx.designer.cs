namespace EPiServer.Business.Commerce.Welvoria {
    
    
    public partial class Default {
        
        /// <summary>
        /// mainAdvertise control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::EPiServer.Web.WebControls.Property mainAdvertise;
        
        /// <summary>
        /// CarouselControl control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.Carousel CarouselControl;
        
        /// <summary>
        /// DeliveriesPage control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::EPiServer.Web.WebControls.Property DeliveriesPage;
        
        /// <summary>
        /// CorporatePage control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::EPiServer.Web.WebControls.Property CorporatePage;
        
        /// <summary>
        /// AboutUs control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.AboutUs AboutUs;
        
        /// <summary>
        /// RecentReviewList control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.RecentReviews RecentReviewList;
        
        /// <summary>
        /// AdvertiseList control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.Advertises AdvertiseList;
        
        /// <summary>
        /// bottomAdvertise control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::EPiServer.Web.WebControls.Property bottomAdvertise;
    }
}
