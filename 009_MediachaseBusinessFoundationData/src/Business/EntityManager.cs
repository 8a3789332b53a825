using System;
using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// Typed helpers over <see cref="BusinessManager"/>: lists entities as a typed entity class
	/// and clones stored entities.
	/// </summary>
	public static class EntityManager
	{
		/// <summary>
		/// Lists the entities of the meta class that match all filters. An entity that the request
		/// handler did not create as T is copied into a new T.
		/// </summary>
		public static T[] List<T>(string metaClassName, params FilterElement[] filters) where T : EntityObject, new()
		{
			return ToTyped<T>(BusinessManager.List(metaClassName, filters));
		}

		/// <summary>
		/// Lists the entities of the meta class that match all filters, in the given order.
		/// </summary>
		public static T[] List<T>(string metaClassName, FilterElement[] filters, SortingElement[] sorting) where T : EntityObject, new()
		{
			return ToTyped<T>(BusinessManager.List(metaClassName, filters, sorting));
		}

		/// <summary>
		/// Lists a page of the entities of the meta class; a null start or count means from the
		/// first or to the last.
		/// </summary>
		public static T[] List<T>(string metaClassName, FilterElement[] filters, SortingElement[] sorting, int? start, int? count) where T : EntityObject, new()
		{
			return ToTyped<T>(BusinessManager.List(metaClassName, filters, sorting, start, count));
		}

		/// <summary>
		/// Stores a copy of the entity as a new object of its meta class and returns the copy with
		/// its new primary key. The copy is of the same type as the source.
		/// </summary>
		/// <exception cref="ArgumentNullException"></exception>
		public static T Clone<T>(T source) where T : EntityObject
		{
			if (source == null)
				throw new ArgumentNullException("source");

			T copy = (T)Activator.CreateInstance(source.GetType());
			copy.MetaClassName = source.MetaClassName;
			foreach (EntityObjectProperty property in source.Properties)
			{
				copy[property.Name] = property.Value;
			}
			copy.PrimaryKeyId = null;

			copy.PrimaryKeyId = BusinessManager.Create(copy);
			return copy;
		}

		private static T[] ToTyped<T>(EntityObject[] entities) where T : EntityObject, new()
		{
			List<T> result = new List<T>(entities.Length);
			foreach (EntityObject entity in entities)
			{
				T typed = entity as T;
				if (typed == null)
				{
					typed = new T();
					typed.MetaClassName = entity.MetaClassName;
					typed.PrimaryKeyId = entity.PrimaryKeyId;
					foreach (EntityObjectProperty property in entity.Properties)
					{
						typed[property.Name] = property.Value;
					}
				}
				result.Add(typed);
			}
			return result.ToArray();
		}
	}
}
