/*
 * Header summary of the shopping basket, built on ShoppingBasketControlBase. It is shown only when
 * the cart holds at least one line item, and it gives its markup the item count, the order total
 * as text and a start page link.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using EPiServer.Business.Commerce.Welvoria.Extensions;
using EPiServer.Core;
using Mediachase.Commerce;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
	public class ShoppingBasketHeader : ShoppingBasketControlBase
	{
		public string GotoCheckoutId { get; set; }
		public string UpdateBasketId { get; set; }

		public string TotalItem 
		{ 
			get; set;  			 
		}

		public string TotalOrderFormatted
		{
			get
			{
				return TotalOrder.ToString();
			}
		}

		protected override void OnPreRender(EventArgs e)
		{
			// A cart with zero line items hides the whole header, including its checkout and
			// update controls.
			Visible = CartHelper.LineItems.Count() > 0;			
			base.OnPreRender(e);
		}

		protected string GetHomePageLink()
		{
			return ContentReference.StartPage.GetFriendlyPageLink();
		}
	}
}
