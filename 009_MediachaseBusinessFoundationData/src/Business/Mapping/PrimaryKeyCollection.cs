using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Business.Mapping
{
	/// <summary>
	/// Represent a collection of <see cref="PrimaryKeyId"/>.
	/// </summary>
	public class PrimaryKeyCollection : List<PrimaryKeyId>
	{
	}
}
