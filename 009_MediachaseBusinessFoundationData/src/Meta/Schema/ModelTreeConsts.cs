using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// Names of the attributes that order the sync commands of a schema container.
	/// </summary>
	public static class ModelTreeConsts
	{
		/// <summary>
		/// The order in which the container's add commands run.
		/// </summary>
		public const string ADD_ORDER_ID = "addOrderId";
		/// <summary>
		/// The order in which the container's remove commands run.
		/// </summary>
		public const string REMOVE_ORDER_ID = "removeOrderId";
	}
}
