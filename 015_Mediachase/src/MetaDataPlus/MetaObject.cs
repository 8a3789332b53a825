using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mediachase.MetaDataPlus.Common;
using Mediachase.MetaDataPlus.Configurator;

namespace Mediachase.MetaDataPlus
{
	/// <summary>
	/// The meta field values of one object of a meta class. Values are read as the application
	/// sees them (dictionary items, files, ...) and set values are kept as changes until saved.
	/// </summary>
	public class MetaObject
	{
		private const string CachePrefix = "EP:CALRETEC:MO:";

		private readonly Func<string, object> _storedValue;
		private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaObject"/> class from stored values.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="storedValue">Reads a stored value by field name ("ObjectId", "CreatorId", "Created", "ModifierId", "Modified" or a meta field); null when there is none.</param>
		public MetaObject(MetaClass metaClass, Func<string, object> storedValue)
		{
			MetaClass = metaClass;
			_storedValue = storedValue;
			Id = (int)storedValue("ObjectId");
			CreatorId = storedValue("CreatorId") as string;
			Created = storedValue("Created") as DateTime? ?? DateTime.MinValue;
			ModifierId = storedValue("ModifierId") as string;
			Modified = storedValue("Modified") as DateTime? ?? DateTime.MinValue;
			ObjectState = MetaObjectState.Unchanged;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaObject"/> class for an object not stored yet.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="objectId">The id of the object the values belong to.</param>
		public MetaObject(MetaClass metaClass, int objectId)
		{
			MetaClass = metaClass;
			Id = objectId;
			Created = Modified = DateTime.UtcNow;
			ObjectState = MetaObjectState.Added;
		}

		/// <summary>
		/// Gets the id of the object.
		/// </summary>
		public int Id { get; }

		/// <summary>
		/// Gets the meta class.
		/// </summary>
		public virtual MetaClass MetaClass { get; }

		/// <summary>
		/// Gets the state: Added for an object not stored yet, Modified once a value is set, else Unchanged.
		/// </summary>
		public virtual MetaObjectState ObjectState { get; private set; }

		/// <summary>
		/// Gets the values set since the object was loaded, by field name.
		/// </summary>
		public Dictionary<string, object> MetaFieldChanges { get; } = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// Gets or sets a value indicating whether saving leaves the versions of the object alone.
		/// </summary>
		public bool DisableSync { get; set; }

		/// <summary>
		/// Gets or sets who created the object.
		/// </summary>
		public string CreatorId { get; set; }

		/// <summary>
		/// Gets or sets when the object was created.
		/// </summary>
		public DateTime Created { get; set; }

		/// <summary>
		/// Gets or sets who last changed the object.
		/// </summary>
		public string ModifierId { get; set; }

		/// <summary>
		/// Gets or sets when the object was last changed.
		/// </summary>
		public DateTime Modified { get; set; }

		/// <summary>
		/// Gets or sets the value of a meta field; null when it has none.
		/// </summary>
		/// <param name="fieldName">The field name.</param>
		public virtual object this[string fieldName]
		{
			get
			{
				object value;
				if (!_values.TryGetValue(fieldName, out value))
				{
					value = _storedValue?.Invoke(fieldName);
					MetaField metaField = MetaClass.MetaFields.FirstOrDefault(field => string.Equals(field.Name, fieldName, StringComparison.OrdinalIgnoreCase));
					value = metaField != null ? MetaDataTypes.GetApplicationValue(MetaClass.Context, metaField, value) : DBHelper.DBNull2Null(value);
					_values[fieldName] = value;
				}
				return value;
			}
			set
			{
				_values[fieldName] = value;
				MetaFieldChanges[fieldName] = value;
				if (ObjectState == MetaObjectState.Unchanged)
				{
					ObjectState = MetaObjectState.Modified;
				}
			}
		}

		/// <summary>
		/// Sets the value of a meta field. With <paramref name="checkNull"/> a null value for a field
		/// that does not allow nulls is refused.
		/// </summary>
		/// <param name="fieldName">The field name.</param>
		/// <param name="value">The value.</param>
		/// <param name="checkNull">Whether to refuse a null value for a field that does not allow nulls.</param>
		public void SetMetaField(string fieldName, object value, bool checkNull)
		{
			if (checkNull && (value == null || value == DBNull.Value) && MetaClass.MetaFields[fieldName]?.AllowNulls == false)
			{
				throw new ArgumentNullException(nameof(value), "The meta field " + fieldName + " does not allow nulls.");
			}
			this[fieldName] = value;
		}

		/// <summary>
		/// Gets the values of all meta fields of the meta class, by field name.
		/// </summary>
		public System.Collections.Hashtable GetValues()
		{
			var values = new System.Collections.Hashtable(StringComparer.OrdinalIgnoreCase);
			foreach (MetaField metaField in MetaClass.MetaFields)
			{
				values[metaField.Name] = this[metaField.Name];
			}
			return values;
		}

		/// <summary>
		/// Gets the meta key that the complex value of the field is kept under, making one when there is none.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="metaField">The meta field.</param>
		/// <param name="workId">The version the value belongs to, or null.</param>
		public int GetOrAllocateMetaKey(MetaDataContext context, MetaField metaField, int? workId)
		{
			return DBHelper.GetMetaKey(context, Id, workId, MetaClass.Id, metaField.Id, context.Language);
		}

		/// <summary>
		/// Loads the object of the meta class with the id in the context's language, or null when it has no values.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="objectId">The object id.</param>
		/// <param name="metaClassId">The meta class id.</param>
		public static MetaObject Load(MetaDataContext context, int objectId, int metaClassId)
		{
			return Load(context, objectId, MetaClass.Load(context, metaClassId));
		}

		/// <summary>
		/// Loads the object of the meta class with the id in the context's language, or null when it has no values.
		/// </summary>
		/// <param name="context">The context.</param>
		/// <param name="objectId">The object id.</param>
		/// <param name="metaClass">The meta class.</param>
		public static MetaObject Load(MetaDataContext context, int objectId, MetaClass metaClass)
		{
			if (metaClass == null)
			{
				return null;
			}
			var values = MetaObjectDB.LoadMetaObjectData(context, objectId, metaClass, context.Language);
			if (values.Count == 0)
			{
				return null;
			}
			return new MetaObject(metaClass, name =>
			{
				object value;
				return values.TryGetValue(name, out value) ? value : null;
			});
		}

		/// <summary>
		/// Gets the cache key of an object of a meta class in a language.
		/// </summary>
		/// <param name="objectId">The object id.</param>
		/// <param name="metaClassId">The meta class id.</param>
		/// <param name="language">The language, or null.</param>
		public static string ConstructCacheKey(int objectId, int metaClassId, string language)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0}{1}_{2}_{3}", CachePrefix, metaClassId, objectId, language);
		}

		/// <summary>
		/// Gets the value of a string-dictionary field, or null when it has none.
		/// </summary>
		public MetaStringDictionary GetStringDictionary(MetaField field)
		{
			return this[field.Name] as MetaStringDictionary;
		}

		/// <summary>
		/// Gets the value of a file or image-file field, or null when it has none.
		/// </summary>
		public MetaFile GetFile(MetaField field)
		{
			return this[field.Name] as MetaFile;
		}

		/// <summary>
		/// Saves the object's values in the context's language; the object then counts as unchanged.
		/// </summary>
		public virtual void AcceptChanges(MetaDataContext context)
		{
			MetaObjectDB.UpdateMetaObject(context, this);
			MetaFieldChanges.Clear();
			ObjectState = MetaObjectState.Unchanged;
		}
	}
}
