using EPiServer.Business.Commerce.Services;

namespace EPiServer.Business.Commerce.Welvoria.Objects
{
	/// <summary>
	/// The RecentReview is a Comment with additional review display flags
	/// </summary>
	public class RecentReview : Comment
	{
		public RecentReview()
		{
		}

		/// <summary>
		/// The display flags and RatingValue are not copied and keep their defaults until the
		/// caller sets them.
		/// </summary>
		public RecentReview(Comment comment)
		{
			if (comment != null)
			{
				this.AuthorId = comment.AuthorId;
				this.AuthorName = comment.AuthorName;
				this.Body = comment.Body;
				this.Header = comment.Header;
				this.HtmlBody = comment.HtmlBody;
				this.Id = comment.Id;
				this.IsReported = comment.IsReported;
				this.PageName = comment.PageName;
				this.Postdate = comment.Postdate;
				this.PostdateString = comment.PostdateString;
				this.PresentationImage = comment.PresentationImage;
				this.Status = comment.Status;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this recent review is IsAdminOrOwner.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if IsAdminOrOwner; otherwise, <c>false</c>.
		/// </value>
		public bool IsAdminOrOwner { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this recent review is expert review.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is expert review; otherwise, <c>false</c>.
		/// </value>
		public bool IsExpertReview { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this recent review is pending.
		/// </summary>
		/// <value><c>true</c> if this instance is pending; otherwise, <c>false</c>.</value>
		public bool IsPending { get; set; }

		/// <summary>
		/// Gets or sets the ratingValue.
		/// </summary>
		/// <value>The ratingValue.</value>
		public string RatingValue { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this recent review is IsReportFunctionAllowed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if IsReportFunctionAllowed; otherwise, <c>false</c>.
		/// </value>
		public bool IsReportFunctionAllowed { get; set; }
	}
}
