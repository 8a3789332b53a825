using System;
using System.Collections;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Catalog.Managers;
using Mediachase.Commerce.Catalog.Objects;
using Mediachase.Commerce.Engine;
using Mediachase.Commerce.Website.Helpers;

namespace Mediachase.Commerce.Website.BaseControls
{
	/// <summary>
	/// The base of a catalog entry's display template: the page that loads it hands on the entry
	/// code (<see cref="IContextUserControl.LoadContext"/>, "Code"); the entry is read from the
	/// catalog once, and its display name becomes the page title.
	/// </summary>
	public class BaseEntryTemplate : BaseStoreUserControl, IContextUserControl
	{
		private Entry _entry;

		public string Code { get; set; }

		public Entry Entry
		{
			get
			{
				if (_entry == null && !string.IsNullOrEmpty(Code))
				{
					_entry = CatalogContext.Current.GetCatalogEntry(Code, new CatalogEntryResponseGroup(CatalogEntryResponseGroup.ResponseGroup.CatalogEntryFull));
				}
				return _entry;
			}
		}

		public virtual void LoadContext(IDictionary context)
		{
			Code = (string)context["Code"];
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			RenderHeaders();
		}

		/// <summary>
		/// Sets the page title to the entry's display name.
		/// </summary>
		protected virtual void RenderHeaders()
		{
			if (Entry != null)
			{
				Page.Title = StoreHelper.GetEntryDisplayName(Entry);
			}
		}
	}
}
