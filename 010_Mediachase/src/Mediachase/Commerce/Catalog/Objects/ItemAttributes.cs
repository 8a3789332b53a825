using System;
using System.Linq;
using Mediachase.Commerce.Catalog.Dto;

namespace Mediachase.Commerce.Catalog.Objects
{
	/// <summary>
	/// The attributes of an entry of the object model: its quantities, images and named meta field values.
	/// </summary>
	[Serializable]
    [Obsolete("This class is no longer used. Use content types instead. Will remain at least until February 2019.")]
	public class ItemAttributes
	{
		/// <summary>
		/// Gets or sets the least quantity that can be bought.
		/// </summary>
		public decimal MinQuantity { get; set; }

		/// <summary>
		/// Gets or sets the largest quantity that can be bought.
		/// </summary>
		public decimal MaxQuantity { get; set; }

		/// <summary>
		/// Gets or sets the tax category, by which a line of the entry is taxed.
		/// </summary>
		public int TaxCategoryId { get; set; }

		/// <summary>
		/// Gets or sets the images.
		/// </summary>
		public Images Images { get; set; }

		/// <summary>
		/// Gets or sets the named attributes.
		/// </summary>
		public ItemAttribute[] Attribute { get; set; }

		/// <summary>
		/// Gets the attribute with the given name, or null.
		/// </summary>
		public ItemAttribute this[string name]
		{
			get
			{
				return Attribute == null ? null : Attribute.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemAttributes"/> class.
		/// </summary>
		public ItemAttributes()
		{
		}

		/// <summary>
		/// Initializes the attributes from the variation data of an entry.
		/// </summary>
		public ItemAttributes(CatalogEntryDto.VariationRow variation)
		{
			MinQuantity = variation.MinQuantity;
			MaxQuantity = variation.MaxQuantity;
			TaxCategoryId = variation.TaxCategoryId;
		}
	}
}
