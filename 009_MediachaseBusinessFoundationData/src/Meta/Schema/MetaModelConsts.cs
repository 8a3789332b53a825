using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// Names of the nodes of the meta model XML and of its schema.
	/// </summary>
	public static class MetaModelConsts
	{
		/// <summary>
		/// The root node of the meta model and schema documents.
		/// </summary>
		public const string ROOT_NODE = "mediachase.businessFoundation.data.meta";
		/// <summary>
		/// The node holding the meta model, below the root.
		/// </summary>
		public const string META_MODEL = "metaModel";
		/// <summary>
		/// The description node of a generated meta model.
		/// </summary>
		public const string DESCRIPTION = "description";
		/// <summary>
		/// A schema element.
		/// </summary>
		public const string ELEMENT_NODE = "Element";
		/// <summary>
		/// A schema container (an element with child elements).
		/// </summary>
		public const string CONTAINER_NODE = "Container";
	}
}
