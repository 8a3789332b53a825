/*
 * Serializable catalog item kinds with explicit values 0 to 7, including three custom slots.
 */
using System;

namespace Mediachase.Commerce.Catalog.Objects
{
	[Serializable]
	public enum ItemType
	{
		Product = 0,
		Variation = 1,
		Package = 2,
		Bundle = 3,
		DynamicPackage = 4,
		Custom1 = 5,
		Custom2 = 6,
		Custom3 = 7
	}
}
