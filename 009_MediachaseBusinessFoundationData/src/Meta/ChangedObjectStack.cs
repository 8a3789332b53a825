/*
 * Records which objects have been changed and throws RecursionException when the same change is
 * registered twice. Objects implementing IMetaObjectChangeTracking are keyed by type name and
 * primary key, and each key holds the set of changed field names; any other object is its own key.
 */
using System;
using System.Collections;

namespace Mediachase.BusinessFoundation.Data.Meta
{
	public class ChangedObjectStack
	{
		private Hashtable _objectHash = new Hashtable();

		/// <summary>
		/// Initializes a new instance of the <see cref="ChangedObjectStack"/> class.
		/// </summary>
		public ChangedObjectStack()
		{
		}

		/// <summary>
		/// Adds the specified obj.
		/// </summary>
		/// <param name="obj">The obj.</param>
		public void Add(object obj)
		{
			if (obj is IMetaObjectChangeTracking)
			{
				Type objType = obj.GetType();
				int pkId = ((IMetaObjectChangeTracking)obj).PrimaryKeyId;
				string[] changedFields = ((IMetaObjectChangeTracking)obj).GetChangedFields();

				string tempKey = CreateStringKey(objType, pkId);
				if (_objectHash.ContainsKey(tempKey))
				{
					Hashtable fieldHash = (Hashtable)_objectHash[tempKey];
					foreach (string field in changedFields)
					{
						// A field already recorded under this key throws, and fields added earlier
						// in this loop stay recorded.
						if (fieldHash.ContainsKey(field))
						{
							throw new RecursionException();
						}
						fieldHash.Add(field, null);
					}
				}
				else
				{
					Hashtable fieldHash = new Hashtable();
					foreach (string field in changedFields)
					{
						fieldHash.Add(field, null);
					}
					_objectHash.Add(tempKey, fieldHash);
				}
			}
			else
			{
				// Uses Hashtable key equality, so adding an equal object a second time throws.
				if (_objectHash.ContainsKey(obj))
				{
					throw new RecursionException();
				}
				_objectHash.Add(obj, null);
			}
		}

		private static string CreateStringKey(Type type, int primaryKeyId)
		{
			// For example, a type named A.B with key 5 gives "A.B::5".
			return type.FullName + "::" + primaryKeyId.ToString();
		}
	}
}
