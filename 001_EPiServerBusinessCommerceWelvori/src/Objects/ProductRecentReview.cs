using EPiServer.Business.Commerce.Services;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
	/// <summary>
	/// A recent review together with the reviewed product.
	/// </summary>
	public class ProductRecentReview : RecentReview
	{
		public ProductRecentReview()
		{
		}

		public ProductRecentReview(Comment comment, ProductOverview product)
			: base(comment)
		{
			Product = product;
		}

		/// <summary>
		/// Gets or sets the reviewed product.
		/// </summary>
		/// <value>The product.</value>
		public ProductOverview Product { get; set; }
	}
}
