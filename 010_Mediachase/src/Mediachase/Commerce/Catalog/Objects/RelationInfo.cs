/*
 * Holds a relation's sort order, quantity, relation type and group name as settable, serializable
 * properties.
 */
using System;
using Mediachase.Commerce.Catalog.Dto;
using Mediachase.Commerce.Pricing;

namespace Mediachase.Commerce.Catalog.Objects
{
	[Serializable]
	public class RelationInfo
	{
		public int SortOrder { get; set; }
		public decimal Quantity { get; set; }
		public string RelationType { get; set; }
		public string GroupName { get; set; }
	}
}
