using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// This class is responsible for managing metadata for MetaType of Class Enum
	/// </summary>
	public static class MetaEnum
	{
		#region Create
		/// <summary>
		/// Create a new instance of MetaFieldType.
		/// </summary>
		/// <param name="TypeName">Name of the type.</param>
		/// <param name="FriendlyName">Name of the friendly.</param>
		/// <param name="MultyValue">if set to <c>true</c> [multy value].</param>
		/// <returns></returns>
		public static MetaFieldType Create(string TypeName, string FriendlyName, bool MultyValue)
		{
			MetaFieldType retVal = new MetaFieldType(TypeName, FriendlyName, McDataType.Enum);
			// The attribute is written only when true. Single-value types carry no MultiValue
			// entry at all.
			if (MultyValue)
				retVal.Attributes["MultiValue"] = true;

			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Owner and access level are copied from the edit scope opened just above. They
				// are valid only inside it.
				retVal.Owner = MetaClassManagerEditScope.Current.Owner;
				retVal.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;
				DataContext.Current.MetaModel.RegisteredTypes.Add(retVal);

				scope.SaveChanges();
			}

			return retVal;
		}
		#endregion
		#region IsUsed
		/// <summary>
		/// Determines whether [is used] [the specified type].
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>
		/// 	<c>true</c> if [is used] [the specified type]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsUsed(MetaFieldType type)
		{
			// Every field of every class is scanned, so the cost grows with the size of the whole
			// model.
			foreach (MetaClass mc in DataContext.Current.MetaModel.MetaClasses)
			{
				foreach (MetaField field in mc.Fields)
				{
					// MetaFieldType has no == of its own, so this is a reference comparison: only this exact
					// instance counts as a use, not an equal or same-named type.
					if (field.GetMetaType() == type)
						return true;
				}
			}

			return false;
		}
		#endregion

		#region Remove
		/// <summary>
		/// Removes the specified type.
		/// </summary>
		/// <param name="type">The type.</param>
		public static void Remove(MetaFieldType type)
		{
			// Only enum types may be removed here. Any other type is refused before anything is
			// touched.
			if (type.McDataType != McDataType.Enum)
				throw new InvalidOperationException();

			// A type still referenced by any field cannot be removed. Its items are kept too.
			if (IsUsed(type))
				throw new InvalidOperationException("Type is used");

			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Remove all Enum Items
				foreach (int itemId in GetValues(type))
				{
					// GetValues returns a fresh array, so RemoveItem can reassign type.EnumItems
					// on each pass without disturbing this loop. These nested scopes run inside
					// the outer one, whose SaveChanges follows below.
					RemoveItem(type, itemId);
				}

				// The type is unregistered only after all of its items have been deleted.
				DataContext.Current.MetaModel.RegisteredTypes.Remove(type);
				scope.SaveChanges();
			}
		}
		#endregion

		#region AddItem
		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="friendlyName">Name of the friendly.</param>
		/// <param name="orderId">The order id.</param>
		/// <returns>Element Id</returns>
		public static int AddItem(MetaFieldType type, string friendlyName, int orderId)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				var row = new SqlSerialization.mcmd_MetaEnumRow();
				// The new id is the largest id already stored for this type name plus one. With no
				// rows, the null result becomes 0 and the first id is 1. Example: ids 1, 2 and 5
				// give 6.
				row.Id = (int)Sql.SqlHelper.DBNull2Null(Sql.SqlHelper.ExecuteScalar(Sql.SqlContext.Current, System.Data.CommandType.StoredProcedure, "mc_mcmd_MetaEnumSelectMaxId", new Microsoft.Data.SqlClient.SqlParameter[] { Sql.SqlHelper.SqlParameter("@TypeName", System.Data.SqlDbType.NVarChar, 255, type.Name) }), 0) + 1;
				row.TypeName = type.Name;
				row.FriendlyName = friendlyName;
				row.OrderId = orderId;
				row.Owner = MetaClassManagerEditScope.Current.Owner;
				row.AccessLevel = (int)MetaClassManagerEditScope.Current.AccessLevel;
				// The row is written before EnumItems is rebuilt below, so the rebuilt list can
				// include the new item.
				row.Update();

				// Update Enum
				type.EnumItems = SqlSerialization.SqlSerializer.DeserializeEnumItems(type);

				scope.SaveChanges();

				return row.Id;
			}
		}

		/// <summary>
		/// Adds the item.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="id">The id.</param>
		/// <param name="friendlyName">Name of the friendly.</param>
		/// <param name="orderId">The order id.</param>
		/// <returns></returns>
		public static int AddItem(MetaFieldType type, int id, string friendlyName, int orderId)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				var row = new SqlSerialization.mcmd_MetaEnumRow();
				// The caller chooses the id here. No max lookup is made, unlike the overload
				// above.
				row.Id = id;
				row.TypeName = type.Name;
				row.FriendlyName = friendlyName;
				row.OrderId = orderId;
				row.Owner = MetaClassManagerEditScope.Current.Owner;
				row.AccessLevel = (int)MetaClassManagerEditScope.Current.AccessLevel;
				row.Update();

				// Update Enum
				type.EnumItems = SqlSerialization.SqlSerializer.DeserializeEnumItems(type);

				scope.SaveChanges();

				return row.Id;
			}
		}
		#endregion
		#region Rename
		/// <summary>
		/// Renames the item.
		/// </summary>
		/// <param name="Id">The id.</param>
		/// <param name="friendlyName">Name of the friendly.</param>
		public static void RenameItem(MetaFieldType type, int Id, string friendlyName)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				var retVal = SqlSerialization.mcmd_MetaEnumRow.List(
					FilterElement.EqualElement("Id", Id),
					FilterElement.EqualElement("TypeName", type.Name)
					);

				// The item must match both id and type name exactly once. Zero or several matches
				// throw before SaveChanges is reached.
				if (retVal.Length == 1)
				{
					retVal[0].FriendlyName = friendlyName;
					retVal[0].Update();

					// Update Enum
					type.EnumItems = SqlSerialization.SqlSerializer.DeserializeEnumItems(type);
				}
				else
				{
					throw new InvalidOperationException();
				}

				scope.SaveChanges();
			}
		}
		#endregion

		#region Update
		/// <summary>
		/// Updates the item.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="Id">The id.</param>
		/// <param name="friendlyName">Name of the friendly.</param>
		/// <param name="orderId">The order id.</param>
		public static void UpdateItem(MetaFieldType type, int Id, string friendlyName, int orderId)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				var retVal = SqlSerialization.mcmd_MetaEnumRow.List(
					FilterElement.EqualElement("Id", Id),
					FilterElement.EqualElement("TypeName", type.Name)
					);

				if (retVal.Length == 1)
				{
					retVal[0].FriendlyName = friendlyName;
					retVal[0].OrderId = orderId;
					retVal[0].Update();

					// Update Enum
					type.EnumItems = SqlSerialization.SqlSerializer.DeserializeEnumItems(type);
				}
				else
				{
					throw new InvalidOperationException();
				}

				scope.SaveChanges();
			}
		}
		#endregion
		#region Delete
		/// <summary>
		/// Removes the item.
		/// </summary>
		/// <param name="Id">The id.</param>
		public static void RemoveItem(MetaFieldType type, int Id)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				var retVal = SqlSerialization.mcmd_MetaEnumRow.List(
					FilterElement.EqualElement("Id", Id),
					FilterElement.EqualElement("TypeName", type.Name)
					);

				if (retVal.Length == 1)
				{
					retVal[0].Delete();

					// Update Enum
					type.EnumItems = SqlSerialization.SqlSerializer.DeserializeEnumItems(type);
				}
				else
				{
					throw new InvalidOperationException();
				}

				scope.SaveChanges();
			}
		}
		#endregion
		#region ChangeOrder
		/// <summary>
		/// Changes the order.
		/// </summary>
		/// <param name="Id">The id.</param>
		/// <param name="order">The order.</param>
		public static void ChangeOrder(MetaFieldType type, int Id, int order)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				var retVal = SqlSerialization.mcmd_MetaEnumRow.List(
					FilterElement.EqualElement("Id", Id),
					FilterElement.EqualElement("TypeName", type.Name)
					);

				if (retVal.Length == 1)
				{
					retVal[0].OrderId = order;
					retVal[0].Update();

					// Update Enum
					type.EnumItems = SqlSerialization.SqlSerializer.DeserializeEnumItems(type);
				}
				else
				{
					throw new InvalidOperationException();
				}

				scope.SaveChanges();
			}
		}
		#endregion

		#region GetFriendlyName
		/// <summary>
		/// Gets the friendly name.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="Id">The id.</param>
		/// <returns>Firnedly Name</returns>
		public static string GetFriendlyName(MetaFieldType type, int Id)
		{
			foreach (MetaEnumItem item in type.EnumItems)
				if (item.Handle == (Id))
					return item.Name;

			// An unknown id yields an empty string rather than null or an exception.
			return string.Empty;
		}
		#endregion
		#region GetFriendlyNames
		/// <summary>
		/// Gets the friendly names.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns></returns>
		public static string[] GetFriendlyNames(MetaFieldType type)
		{
			List<string> collection = new List<string>(type.EnumItems.Length);

			foreach (MetaEnumItem item in type.EnumItems)
				collection.Add(item.Name);

			return collection.ToArray();
		}

		/// <summary>
		/// Gets the friendly names.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="values">The values.</param>
		/// <returns></returns>
		public static string[] GetFriendlyNames(MetaFieldType type, int[] values)
		{
			// Each Contains call is a linear scan, so cost is items times values.
			List<int> valuesColl = new List<int>(values);
			List<string> collection = new List<string>(type.EnumItems.Length);

			// Names follow the order of EnumItems, not of values. Unknown values are dropped, and
			// a repeated value adds its name only once. Example: values {3, 1, 9} over items with
			// handles 1 then 3 give the name for 1, then the name for 3.
			foreach (MetaEnumItem item in type.EnumItems)
				if (valuesColl.Contains(item.Handle))
					collection.Add(item.Name);

			return collection.ToArray();
		}
		#endregion
		#region GetItems
		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>All Elements</returns>
		public static int[] GetValues(MetaFieldType type)
		{
			List<int> collection = new List<int>(type.EnumItems.Length);

			foreach (MetaEnumItem item in type.EnumItems)
				collection.Add(item.Handle);

			return collection.ToArray();
		}
		/// <summary>
		/// Gets the items.
		/// </summary>
		/// <param name="type">The id.</param>
		/// <returns>All elements</returns>
		public static MetaEnumItem[] GetItems(MetaFieldType type)
		{
			return type.EnumItems;
		}
		#endregion
	}
}
