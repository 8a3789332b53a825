/*
 * Defines the content type for the site's start page. Besides its own front-page content
 * (advertising text, four favourite products, a four-slide carousel and social links), it holds
 * the addresses of the site's functional pages. ControlBase loads this page and reads
 * LoginPageLink and MyWishListPageLink through its string indexer, so those property names act as
 * lookup keys. Renaming them makes those lookups return null and fall back instead of failing.
 * Display attributes sort the fields into edit tabs by GroupName and number them 1 to 54 through
 * Order, which sets their position in the editing UI.
 */
namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    using System.ComponentModel.DataAnnotations;

    using EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser.SpecializedProperties;
    using EPiServer.Business.Commerce.UI.Edit.ProductPicker.SpecializedProperties;
    using EPiServer.Core;
    using EPiServer.DataAnnotations;
    using EPiServer.Framework.Localization;
    using EPiServer.SpecializedProperties;

    /// <summary>
    /// The GUID ties stored pages to this class, so it has to stay fixed even if the class name or
    /// DisplayName changes. DisplayName, GroupName and Description only shape how the type is
    /// offered to editors.
    /// </summary>
    [ContentType(
        DisplayName = "Home page",
        GroupName = "Welvoria",
        Description =
            "The start page is the main entry point to the web site containing a main and secondary body as well as different listings for news and events.",
        GUID = "760F8E27-E362-49EE-BFAC-4FE32E1C4EFB")]
    public class HomePage : WelvoriaPage
    {
        /// <summary>
        /// The three Information links are PageReference values pointing at other pages in the
        /// site. They are marked Searchable, so they take part in search indexing, while every link
        /// from the carousel onward opts out.
        /// </summary>
        [Display(
            Name = "About us Page", Description = "About us Page", GroupName = "Information", Order = 1)]
        [Searchable]
        public virtual PageReference AboutUsPageLink { get; set; }

        [Display(
            Name = "Deliveries Page", Description = "", GroupName = "Information", Order = 2)]
        [Searchable]
        public virtual PageReference DeliveriesPageLink { get; set; }

        [Display(Name = "Corporate Page", Description = "", GroupName = "Information", Order = 3)]
        [Searchable]
        public virtual PageReference CorporatePageLink { get; set; }

        /// <summary>
        /// MainAdvertise and BottomAdvertise hold rich text (XhtmlString) that editors can fill
        /// with markup and images. Unlike most fields on this type, both are indexed for search.
        /// </summary>
        [Display(Name = "Main Advertise", Description = "", GroupName = "Information", Order = 4)]
        [Searchable]
        public virtual XhtmlString MainAdvertise { get; set; }

        [Display(Name = "Bottom Advertise", Description = "", GroupName = "Information", Order = 5)]
        [Searchable]
        public virtual XhtmlString BottomAdvertise { get; set; }

        /// <summary>
        /// Although it is named as an image, it is stored as rich text rather than as a Url like
        /// the carousel and login images, so the image arrives as markup. It is excluded from
        /// search indexing.
        /// </summary>
        [Display(Name = "About Us Image", Description = "", GroupName = "Information", Order = 6)]
        [Searchable(false)]
        public virtual XhtmlString AboutUsImage { get; set; }

        #region Favourite Products

        /// <summary>
        /// Each favourite product is a plain string whose editor is the product picker named in
        /// BackingType, so the stored value is whatever that picker writes. CultureSpecific gives
        /// every language branch its own choice, so each translation can feature different
        /// products.
        /// </summary>
        [BackingType(typeof(ProductPickerProperty))]
        [Display(Name = "First Favourite Product", Description = "", GroupName = "Favourite Products", Order = 7)]
        [CultureSpecific]
        [Searchable(false)]
        public virtual string FirstFavouriteProduct { get; set; }

        [BackingType(typeof(ProductPickerProperty))]
        [Display(Name = "Second Favourite Product", Description = "", GroupName = "Favourite Products", Order = 8)]
        [CultureSpecific]
        [Searchable(false)]
        public virtual string SecondFavouriteProduct { get; set; }

        /// <summary>
        /// The attributes are listed in a different sequence from the neighbouring properties,
        /// which has no effect; Order 9 still places it third in the Favourite Products tab.
        /// </summary>
        [BackingType(typeof(ProductPickerProperty))]
        [CultureSpecific]
        [Display(Name = "Third Favourite Product", Description = "", GroupName = "Favourite Products", Order = 9)]
        [Searchable(false)]
        public virtual string ThirdFavouriteProduct { get; set; }

        [BackingType(typeof(ProductPickerProperty))]
        [Display(Name = "Forth Favourite Product", Description = "", GroupName = "Favourite Products", Order = 10)]
        [CultureSpecific]
        [Searchable(false)]
        public virtual string ForthFavouriteProduct { get; set; }

        #endregion

        #region Carousel

        /// <summary>
        /// Each carousel slide is five properties in a fixed sequence: image URL, tab name,
        /// caption, promotion link and link title. They are numbered so that slide n occupies Order
        /// 6+5n to 10+5n, which gives 11 to 15 for slide 1 and 26 to 30 for slide 4. Adding a slide
        /// means inserting five properties and renumbering everything from 31 on. None of these
        /// fields are CultureSpecific, so every language shares the same slides.
        /// </summary>
        [BackingType(typeof(PropertyImageUrl))]
        [Display(Name = "First Carousel Image Url", Description = "", GroupName = "Carousel", Order = 11)]
        [Searchable(false)]
        public virtual Url Carousel1ImageUrl { get; set; }

        [Display(Name = "First Carousel Tab Name", Description = "", GroupName = "Carousel", Order = 12)]
        [Searchable(false)]
        public virtual string Carousel1TabName { get; set; }

        [Display(Name = "First Carousel Caption", Description = "", GroupName = "Carousel", Order = 13)]
        [Searchable(false)]
        public virtual string Carousel1Caption { get; set; }

        /// <summary>
        /// An internal page reference, paired with Carousel1Title, which holds the text for this
        /// link.
        /// </summary>
        [Display(Name = "First Carousel Promotion Link", Description = "", GroupName = "Carousel", Order = 14)]
        [Searchable(false)]
        public virtual PageReference Carousel1PromotionLink { get; set; }

        [Display(Name = "First Carousel Promotion Link Title", Description = "", GroupName = "Carousel", Order = 15)]
        [Searchable(false)]
        public virtual string Carousel1Title { get; set; }

        [BackingType(typeof(PropertyImageUrl))]
        [Display(Name = "Second Carousel Image Url", Description = "", GroupName = "Carousel", Order = 16)]
        [Searchable(false)]
        public virtual Url Carousel2ImageUrl { get; set; }

        [Display(Name = "Second Carousel Tab Name", Description = "", GroupName = "Carousel", Order = 17)]
        [Searchable(false)]
        public virtual string Carousel2TabName { get; set; }

        [Display(Name = "Second Carousel Caption", Description = "", GroupName = "Carousel", Order = 18)]
        [Searchable(false)]
        public virtual string Carousel2Caption { get; set; }

        [Display(Name = "Second Carousel Promotion Link", Description = "", GroupName = "Carousel", Order = 19)]
        [Searchable(false)]
        public virtual PageReference Carousel2PromotionLink { get; set; }

        [Display(Name = "Second Carousel Promotion Link Title", Description = "", GroupName = "Carousel", Order = 20)]
        [Searchable(false)]
        public virtual string Carousel2Title { get; set; }

        [BackingType(typeof(PropertyImageUrl))]
        [Display(Name = "Third Carousel Image Url", Description = "", GroupName = "Carousel", Order = 21)]
        [Searchable(false)]
        public virtual Url Carousel3ImageUrl { get; set; }

        [Display(Name = "Third Carousel Tab Name", Description = "", GroupName = "Carousel", Order = 22)]
        [Searchable(false)]
        public virtual string Carousel3TabName { get; set; }

        [Display(Name = "Third Carousel Caption", Description = "", GroupName = "Carousel", Order = 23)]
        [Searchable(false)]
        public virtual string Carousel3Caption { get; set; }

        [Display(Name = "Third Carousel Promotion Link", Description = "", GroupName = "Carousel", Order = 24)]
        [Searchable(false)]
        public virtual PageReference Carousel3PromotionLink { get; set; }

        [Display(Name = "Third Carousel Promotion Link Title", Description = "", GroupName = "Carousel", Order = 25)]
        [Searchable(false)]
        public virtual string Carousel3Title { get; set; }

        [BackingType(typeof(PropertyImageUrl))]
        [Display(Name = "Fourth Carousel Image Url", Description = "", GroupName = "Carousel", Order = 26)]
        [Searchable(false)]
        public virtual Url Carousel4ImageUrl { get; set; }

        [Display(Name = "Fourth Carousel Tab Name", Description = "", GroupName = "Carousel", Order = 27)]
        [Searchable(false)]
        public virtual string Carousel4TabName { get; set; }

        [Display(Name = "Fourth Carousel Caption", Description = "", GroupName = "Carousel", Order = 28)]
        [Searchable(false)]
        public virtual string Carousel4Caption { get; set; }

        [Display(Name = "Fourth Carousel Promotion Link", Description = "", GroupName = "Carousel", Order = 29)]
        [Searchable(false)]
        public virtual PageReference Carousel4PromotionLink { get; set; }

        [Display(Name = "Fourth Carousel Promotion Link Title", Description = "", GroupName = "Carousel", Order = 30)]
        [Searchable(false)]
        public virtual string Carousel4Title { get; set; }

        #endregion

        #region Site Configuration

        /// <summary>
        /// Site Configuration collects the addresses of the functional pages (login, account,
        /// basket, checkout, orders, company and member administration), so code can find them from
        /// the start page instead of hard-coding URLs. None of them are indexed.
        /// </summary>
        [BackingType(typeof(PropertyImageUrl))]
        [Display(Name = "Login Advertise Image", Description = "Login Advertise Image", GroupName = "Site Configuration", Order = 31)]
        [Searchable(false)]
        public virtual Url LoginAdvertiseImage { get; set; }

        /// <summary>
        /// ControlBase.LoginPath reads this under the key "LoginPageLink". When it is empty,
        /// LoginPath falls back to the forms-authentication login URL.
        /// </summary>
        [Display(Name = "Link to Login page", Description = "", GroupName = "Site Configuration", Order = 32)]
        [Searchable(false)]
        public virtual PageReference LoginPageLink { get; set; }

        [Display(Name = "Create Account Page Link", Description = "", GroupName = "Site Configuration", Order = 33)]
        [Searchable(false)]
        public virtual PageReference CreateAccountPageLink { get; set; }

        [Display(Name = "Product Compare Page", Description = "", GroupName = "Site Configuration", Order = 34)]
        [Searchable(false)]
        public virtual PageReference ProductComparePage { get; set; }

        [Display(Name = "Search Result Page Link", Description = "", GroupName = "Site Configuration", Order = 35)]
        [Searchable(false)]
        public virtual PageReference SearchResultPageLink { get; set; }

        [Display(Name = "Shopping Basket Page", Description = "", GroupName = "Site Configuration", Order = 36)]
        [Searchable(false)]
        public virtual PageReference ShoppingBasketPage { get; set; }

        /// <summary>
        /// As a non-nullable int, this reads as 0 when no editor has set it, so code using it
        /// cannot tell an unset value from a deliberate zero.
        /// </summary>
        [Display(Name = "Max Quantity Of Display Entry", Description = "", GroupName = "Site Configuration", Order = 37)]
        [Searchable(false)]
        public virtual int MaxQuantityOfDisplayEntry { get; set; }

        [Display(Name = "My Page Link", Description = "", GroupName = "Site Configuration", Order = 38)]
        [Searchable(false)]
        public virtual PageReference MyPageLink { get; set; }

        /// <summary>
        /// ControlBase.MyWishListPagePath reads this under the key "MyWishListPageLink". If it is
        /// unset, that path falls back to the start page's own friendly URL.
        /// </summary>
        [Display(Name = "My Wish List Page Link", Description = "", GroupName = "Site Configuration", Order = 39)]
        [Searchable(false)]
        public virtual PageReference MyWishListPageLink { get; set; }

        [Display(Name = "Checkout Page", Description = "", GroupName = "Site Configuration", Order = 40)]
        [Searchable(false)]
        public virtual PageReference CheckoutPage { get; set; }

        [Display(Name = "Order detail page", Description = "", GroupName = "Site Configuration", Order = 41)]
        [Searchable(false)]
        public virtual PageReference OrderDetailPage { get; set; }

        [Display(Name = "My Order Page", Description = "", GroupName = "Site Configuration", Order = 42)]
        [Searchable(false)]
        public virtual PageReference MyOrderPage { get; set; }

        [Display(Name = "My Settings Page Link", Description = "", GroupName = "Site Configuration", Order = 43)]
        [Searchable(false)]
        public virtual PageReference MySettingsPageLink { get; set; }

        /// <summary>
        /// Company users have their own set of pages (checkout, company, member list, create and
        /// edit member, order detail), kept apart from the standard-user CheckoutPage and
        /// OrderDetailPage above.
        /// </summary>
        [Display(Name = "Checkout page for company user", Description = "", GroupName = "Site Configuration", Order = 44)]
        [Searchable(false)]
        public virtual PageReference CompanyCheckoutPage { get; set; }

        [Display(Name = "Company Page", Description = "", GroupName = "Site Configuration", Order = 45)]
        [Searchable(false)]
        public virtual PageReference CompanyPage { get; set; }

        [Display(Name = "Members List Page", Description = "", GroupName = "Site Configuration", Order = 46)]
        [Searchable(false)]
        public virtual PageReference MembersListPage { get; set; }

        [Display(Name = "Create Member Page", Description = "", GroupName = "Site Configuration", Order = 47)]
        [Searchable(false)]
        public virtual PageReference CreateMemberPage { get; set; }

        [Display(Name = "Edit Member Page", Description = "", GroupName = "Site Configuration", Order = 48)]
        [Searchable(false)]
        public virtual PageReference EditMemberPage { get; set; }

        [Display(Name = "Company Order Detail Page", Description = "", GroupName = "Site Configuration", Order = 49)]
        [Searchable(false)]
        public virtual PageReference CompanyOrderDetail { get; set; }

        #endregion

        #region External Links

        /// <summary>
        /// External links are Url values rather than PageReference because they can point outside
        /// the site. They are not CultureSpecific, so every language shares the same addresses.
        /// </summary>
        [Display(Name = "Facebook Link", Description = "", GroupName = "External Links", Order = 50)]
        [Searchable(false)]
        public virtual Url FacebookLink { get; set; }

        [Display(Name = "RSS Link", Description = "", GroupName = "External Links", Order = 51)]
        [Searchable(false)]
        public virtual Url RSSLink { get; set; }

        [Display(Name = "Twitter Link", Description = "", GroupName = "External Links", Order = 52)]
        [Searchable(false)]
        public virtual Url TwitterLink { get; set; }

        [Display(Name = "YouTube Link", Description = "", GroupName = "External Links", Order = 53)]
        [Searchable(false)]
        public virtual Url YouTubeLink { get; set; }

        #endregion

        #region Advanced

        /// <summary>
        /// Like MaxQuantityOfDisplayEntry, this int reads as 0 when never set, so the tab that uses
        /// it receives a number even on a fresh start page.
        /// </summary>
        [Display(Name = "Maximum items in You may also like tab", Description = "", GroupName = "Advanced", Order = 54)]
        [Searchable(false)]
        public virtual int YouMayAlsoLike_MaxItems { get; set; }

        #endregion
    }
}
