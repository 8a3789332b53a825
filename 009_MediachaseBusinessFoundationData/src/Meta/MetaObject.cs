/*
 * Represents one record of a meta class as a collection of properties, and loads and saves it
 * through CustomTableRow on the class's primary table. Construction first builds one property per
 * meta field. It then loads values from a row it is given, from a row fetched by primary key, or
 * from a blank row when there is no key. Loading also adds card properties and creates empty
 * extension slots. Per-field binders from MetaFieldType run in two passes around each load and
 * save and once per property before a delete, and Save and Delete each run inside a DataContext
 * transaction. ObjectState is derived on read from the change flags of properties and loaded
 * extensions, and the static List and GetTotalCount overloads translate meta-level filters and
 * sorting into row queries.
 */
#region

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Sql;

#endregion

namespace Mediachase.BusinessFoundation.Data.Meta;

/// <summary>
/// Implements change and delete tracking, disposal of loaded extensions, cloning into a fresh
/// object of the same meta class, and a fixed XML layout.
/// </summary>
public class MetaObject : IMetaObjectChangeTracking, IChangeTracking, IMetaObjectDeleteTracking, IDisposable, ICloneable, IXmlSerializable
{
	#region Private Members

	/// <summary>
	/// Starts with one entry per field of the meta class, added by InitProperties. Card loading
	/// appends entries taken from a card object, and ReloadCard removes them again.
	/// </summary>
	private readonly MetaObjectPropertyCollection _properties = new();
	private MetaClass _metaType;
	/// <summary>
	/// Starts as Unchanged, which the key-based constructor leaves in place; the ObjectState getter
	/// moves it between Unchanged and Modified.
	/// </summary>
	private MetaObjectState _state = MetaObjectState.Unchanged;
	private PrimaryKeyId? _pkId;

	/// <summary>
	/// Set only by Validate, and false until Validate first runs.
	/// </summary>
	private bool _isValid;
	private ValidatorCollection _validators;
	private MetaObjectOptions _options = MetaObjectOptions.Default;

	#region Extensions

	/// <summary>
	/// Holds one key per extension declared on the meta class, with a null value until that
	/// extension is instantiated. The dictionary itself is null until OnLoad runs InitExtensions.
	/// </summary>
	private Dictionary<MetaObjectExtensionInfo, IMetaObjectExtension> _extensions;

	#endregion

	#endregion

	#region Public

	#region Constructors

	/// <summary>
	/// Leaves the meta type unset and runs neither Init nor Load, so Properties starts empty.
	/// </summary>
	public MetaObject()
	{
		ObjectState = MetaObjectState.Created;
	}

	public MetaObject(MetaClass metaType) : this(metaType, MetaObjectOptions.Default) { }

	/// <summary>
	/// Creates an unsaved object. With no primary key, Load gets a blank row from GetRowSource, so
	/// each property starts from whatever its binder reads from that row.
	/// </summary>
	public MetaObject(MetaClass metaType, MetaObjectOptions options)
	{
		ObjectState = MetaObjectState.Created;
		_metaType = metaType;
		_options = options;
		Init();
		Load();
	}

	public MetaObject(MetaClass metaType, PrimaryKeyId primaryKeyId) : this(metaType, primaryKeyId, MetaObjectOptions.Default) { }

	/// <summary>
	/// Loads an existing record by key, and ObjectState keeps its Unchanged field value. Load
	/// throws ObjectNotFoundException when no row matches, which also happens when the key's inner
	/// type differs from the class's PrimaryKeyType.
	/// </summary>
	public MetaObject(MetaClass metaType, PrimaryKeyId primaryKeyId, MetaObjectOptions options)
	{
		_metaType = metaType;
		PrimaryKeyId = primaryKeyId;
		_options = options;
		Init();
		Load();
	}

	public MetaObject(MetaClass metaType, CustomTableRow row) : this(metaType, row, MetaObjectOptions.Default) { }

	/// <summary>
	/// Wraps a row that is already fetched, as the List methods do through MetaObjectActivator, so
	/// no key lookup is made for the object itself.
	/// </summary>
	public MetaObject(MetaClass metaType, CustomTableRow row, MetaObjectOptions options)
	{
		// The row must come from the class's primary table; for example, a row from table Orders
		// given to a class whose primary table is Contacts throws ArgumentException.
		if (row.GetTable().Name != metaType.DataSource.PrimaryTable)
		{
			throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Wrong table row source. Meta class '{0}' isn't assigned with Table '{1}'.",
				metaType.DataSource.PrimaryTable, row.GetTable().Name));
		}

		_metaType = metaType;
		PrimaryKeyId = row.PrimaryKeyId;
		_options = options;
		// A row without a key is an unsaved record, so the object is marked Created; otherwise the
		// state stays Unchanged.
		if (!PrimaryKeyId.HasValue)
		{
			ObjectState = MetaObjectState.Created;
		}
		Init();
		Load(row);
	}

	/// <summary>
	/// Follows the same steps as the parameterless Load, but uses the caller's row instead of one
	/// fetched by GetRowSource.
	/// </summary>
	private void Load(CustomTableRow row)
	{
		LoadPropertiesFromTableRow(row);
		// Card properties are added only when the class supports cards and Options has a flag in
		// common with MetaObjectOptions.Default.
		if (GetMetaType().SupportsCards && (Options & MetaObjectOptions.Default) != 0)
		{
			LoadCard(row);
		}
		OnLoad();
	}
	#endregion

	#region MetaObject Properties

	/// <summary>
	/// Null for an object with no stored row; SaveObject copies the key from the row after Update.
	/// </summary>
	public PrimaryKeyId? PrimaryKeyId
	{
		get
		{
			return _pkId;
		}
		protected set
		{
			_pkId = value;
		}
	}

	public MetaObjectPropertyCollection Properties
	{
		get
		{
			return _properties;
		}
	}

	protected MetaObjectOptions Options
	{
		get
		{
			return _options;
		}
	}

	/// <summary>
	/// Created and Deleted are returned as they were set. Only Unchanged and Modified are
	/// recomputed from IsChanged on each read, so a Modified object whose properties and extensions
	/// all report unchanged again goes back to Unchanged.
	/// </summary>
	public MetaObjectState ObjectState
	{
		get
		{
			if (_state == MetaObjectState.Unchanged)
			{
				if (IsChanged)
				{
					_state = MetaObjectState.Modified;
				}
			}
			else if (_state == MetaObjectState.Modified && !IsChanged)
			{
				_state = MetaObjectState.Unchanged;
			}

			return _state;
		}
		protected set
		{
			_state = value;
		}
	}

	public bool IsValid
	{
		get
		{
			return _isValid;
		}
		protected set
		{
			_isValid = value;
		}
	}

	/// <summary>
	/// Built on first access from the meta class's validator definitions and then cached, so later
	/// changes to those definitions are not picked up by this object.
	/// </summary>
	public ValidatorCollection Validators
	{
		get
		{
			if (_validators == null)
			{
				_validators = InitValidators();
			}
			return _validators;
		}
	}

	#endregion

	#region Public Static Methods

	/// <summary>
	/// Looks the class up by name in the current DataContext's meta model, then formats the key as
	/// the MetaClass overload does.
	/// </summary>
	public static string GetUniqueKey(string metaClassName, PrimaryKeyId? primaryKeyId)
	{
		if (metaClassName == null) { throw new ArgumentNullException("metaClassName"); }

		return GetUniqueKey(DataContext.Current.MetaModel.MetaClasses[metaClassName], primaryKeyId);
	}

	public static string GetUniqueKey(MetaClass metaClass, PrimaryKeyId? primaryKeyId)
	{
		if (metaClass == null) { throw new ArgumentNullException("metaClass"); }

		// The format is the class name, two colons, then the key's string form, or the text null
		// when there is no key; an unsaved object of class Contact gives Contact::null.
		return string.Format(CultureInfo.InvariantCulture, "{0}::{1}", metaClass.Name, primaryKeyId.HasValue ? primaryKeyId.ToString() : "null");
	}

	public static string GetUniqueKey(MetaObject metaObject)
	{
		if (metaObject == null) { throw new ArgumentNullException("metaObject"); }

		// ToString uses the same format, so the result equals
		// GetUniqueKey(metaObject.GetMetaType(), metaObject.PrimaryKeyId).
		return metaObject.ToString();
	}

	#endregion

	#region MetaObject Methods

	public override string ToString()
	{
		return string.Format(CultureInfo.InvariantCulture, "{0}::{1}", GetMetaType().Name, PrimaryKeyId.HasValue ? PrimaryKeyId.ToString() : "null");
	}

	public MetaClass GetMetaType()
	{
		return _metaType;
	}

	/// <summary>
	/// The card property holds the name of the card meta class. Returns null when the class has no
	/// card field or when that value is null or empty.
	/// </summary>
	public MetaClass GetCardMetaType()
	{
		var prop = GetCardProperty();

		if (prop != null && !string.IsNullOrEmpty((string)prop.Value))
		{
			return DataContext.Current.GetMetaClass((string)prop.Value);
		}

		return null;
	}

	public MetaObjectProperty GetCardProperty()
	{
		var fi = GetMetaType().GetCardField();
		if (fi != null)
		{
			return Properties[fi.Name];
		}
		return null;
	}

	private void Init()
	{
		InitProperties();
	}

	/// <summary>
	/// Each definition names a type that AssemblyUtil instantiates as IValidator. Each parameter is
	/// applied to the public property of the same name, converted from its string form to that
	/// property's type. Parameters with no matching property are ignored.
	/// </summary>
	private ValidatorCollection InitValidators()
	{
		var vc = new ValidatorCollection(Properties);

		foreach (Validator validatorDefinition in GetMetaType().Validators)
		{
			var v = (IValidator)AssemblyUtil.LoadObject(validatorDefinition.TypeName, typeof(IValidator));

			foreach (string param in validatorDefinition.Params)
			{
				if (v.GetType().GetProperty(param) is {} pi)
				{
					pi.SetValue(v, AssemblyUtil.GetValueFromString(pi.PropertyType, validatorDefinition.Params[param]), null);
				}
			}

			vc.Add(v);
		}

		return vc;
	}

	private void InitProperties()
	{
		foreach (MetaField fi in GetMetaType().Fields)
		{
			Properties.Add(new MetaObjectProperty(this, fi));
		}
	}

	/// <summary>
	/// Returns the row that loading, saving and deleting work on: a blank row from the table config
	/// for an object without a key, otherwise the first row whose primary key column equals the
	/// key.
	/// </summary>
	private CustomTableRow GetRowSource()
	{
		if (!PrimaryKeyId.HasValue)
		{
			return new CustomTableRow(GetMetaType().GetTableConfig());
		}

		var rows = new CustomTableRow[0];

		// When the key's inner type differs from the class's PrimaryKeyType, no query runs and the
		// array stays empty, so the not-found exception below is thrown.
		if (GetMetaType().PrimaryKeyType == PrimaryKeyId.Value.InnerType)
		{
			rows = CustomTableRow.List(
				GetMetaType().GetTableConfig(),
				FilterElement.EqualElement(GetMetaType().GetTableConfig().Primary.PrimaryKey.Name, PrimaryKeyId.Value));
		}

		if (rows.Length == 0)
		{
			throw new ObjectNotFoundException(
				string.Format("Object {0}.PrimaryKeyId = '{1}' not found", GetMetaType().Name, PrimaryKeyId.Value));
		}

		return rows[0];
	}

	/// <summary>
	/// Fetches the row, fills the properties through their binders, adds card properties when
	/// enabled, then runs OnLoad.
	/// </summary>
	private void Load()
	{
		var row = GetRowSource();
		LoadPropertiesFromTableRow(row);

		if (GetMetaType().SupportsCards && (Options & MetaObjectOptions.Default) != 0)
		{
			LoadCard(row);
		}

		OnLoad();
	}

	/// <summary>
	/// Works in two passes: every binder's PreLoad reads from the row before any PostLoad runs, so
	/// PostLoad for one property sees all other properties already pre-loaded. Properties without a
	/// binder are stored with a null entry, so the second pass can index the dictionary for every
	/// property.
	/// </summary>
	private void LoadPropertiesFromTableRow(CustomTableRow rowSource)
	{
		var binderCollection = new Dictionary<MetaObjectProperty, IMetaObjectPropertyBinder>();

		foreach (MetaObjectProperty mop in Properties)
		{
			var b = MetaFieldType.GetObjectPropertyBinder(mop.GetMetaType().GetMetaType());
			if (b != null)
			{
				b.PreLoad(this, mop, rowSource);
			}
			binderCollection.Add(mop, b);
		}

		foreach (MetaObjectProperty mop in Properties)
		{
			var b = binderCollection[mop];
			if (b != null)
			{
				b.PostLoad(this, mop);
			}
		}
	}

	/// <summary>
	/// Extension slots are created here, so InnerExtensions can be used only after a load.
	/// Extensions activated OnLoad are instantiated now; the rest wait for save, delete, clone or
	/// an explicit request.
	/// </summary>
	protected virtual void OnLoad()
	{
		InitExtensions();
		LoadExtensions(MetaObjectExtensionActivationType.OnLoad);
	}

	public static MetaObject[] List(MetaClass metaType)
	{
		if (metaType == null) { throw new ArgumentNullException("metaType"); }

		return List<MetaObject>(metaType);
	}

	public static MetaObject[] List(MetaClass metaType, params FilterElement[] filters)
	{
		return List<MetaObject>(metaType, filters);
	}

	public static MetaObject[] List(MetaClass metaType, params SortingElement[] sorting)
	{
		return List<MetaObject>(metaType, sorting);
	}

	public static MetaObject[] List(MetaClass metaType, FilterElementCollection filters, SortingElementCollection sorting)
	{
		return List<MetaObject>(metaType, filters, sorting);
	}

	public static MetaObject[] List(MetaClass metaType, FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
	{
		return List<MetaObject>(metaType, filters, sorting, start, count);
	}

	internal static MetaObject[] List(MetaClass metaType, FilterElementCollection filters, SortingElementCollection sorting, MetaField[] AvailableFields)
	{
		return List<MetaObject>(metaType, filters, sorting, AvailableFields);
	}

	/// <summary>
	/// Counts the matching rows after translating the meta filters into row filters, without
	/// creating any objects.
	/// </summary>
	public static int GetTotalCount(MetaClass metaType, params FilterElement[] filters)
	{
		if (metaType == null) { throw new ArgumentNullException("metaType"); }

		var fet = new FilterElementTransformer(metaType, filters);
		fet.Transform();

		return CustomTableRow.GetTotalCount(metaType.GetTableConfig(), fet.RowFilters.ToArray());
	}

	/// <summary>
	/// Each List overload returns an array of T built from rows by MetaObjectActivator, so no
	/// element needs the key lookup that the key-based constructor makes.
	/// </summary>
	public static T[] List<T>(MetaClass metaType) where T : MetaObject
	{
		var resObjects = new List<T>();

		foreach (var row in CustomTableRow.List(
			metaType.GetTableConfig(),
			new FilterElementCollection(),
			new SortingElementCollection()))
		{
			resObjects.Add(MetaObjectActivator.CreateInstance<T>(metaType, row));
		}

		return resObjects.ToArray();
	}

	public static T[] List<T>(MetaClass metaType, params FilterElement[] filters) where T : MetaObject
	{
		var resObjects = new List<T>();

		// FilterElementTransformer turns filters on meta fields into filters on the table;
		// RowFilters is read after Transform has run.
		var fet = new FilterElementTransformer(metaType, filters);
		fet.Transform();

		foreach (var row in CustomTableRow.List(metaType.GetTableConfig(), fet.RowFilters.ToArray()))
		{
			resObjects.Add(MetaObjectActivator.CreateInstance<T>(metaType, row));
		}

		return resObjects.ToArray();
	}

	public static T[] List<T>(MetaClass metaType, params SortingElement[] sorting) where T : MetaObject
	{
		var resObjects = new List<T>();

		// SortingElementTransformer does the same for sorting, and its RowSorting is wrapped in a
		// new collection for the row query.
		var set = new SortingElementTransformer(metaType, sorting);
		set.Transform();

		foreach (var row in CustomTableRow.List(metaType.GetTableConfig(), new FilterElementCollection(), new SortingElementCollection(set.RowSorting.ToArray())))
		{
			resObjects.Add(MetaObjectActivator.CreateInstance<T>(metaType, row));
		}

		return resObjects.ToArray();
	}

	public static T[] List<T>(MetaClass metaType, FilterElementCollection filters, SortingElementCollection sorting) where T : MetaObject
	{
		var resObjects = new List<T>();

		var fet = new FilterElementTransformer(metaType, filters.ToArray());
		fet.Transform();

		var set = new SortingElementTransformer(metaType, sorting.ToArray());
		set.Transform();

		foreach (var row in CustomTableRow.List(metaType.GetTableConfig(), fet.RowFilters, set.RowSorting))
		{
			resObjects.Add(MetaObjectActivator.CreateInstance<T>(metaType, row));
		}

		return resObjects.ToArray();
	}

	public static T[] List<T>(MetaClass metaType, FilterElementCollection filters, SortingElementCollection sorting, int start, int count) where T : MetaObject
	{
		var resObjects = new List<T>();

		var fet = new FilterElementTransformer(metaType, filters.ToArray());
		fet.Transform();

		var set = new SortingElementTransformer(metaType, sorting.ToArray());
		set.Transform();

		// start and count are passed to the row query, so paging happens there and not in memory.
		foreach (var row in CustomTableRow.List(metaType.GetTableConfig(), fet.RowFilters, set.RowSorting, start, count))
		{
			resObjects.Add(MetaObjectActivator.CreateInstance<T>(metaType, row));
		}

		return resObjects.ToArray();
	}

	public static T[] List<T>(MetaClass metaType, FilterElementCollection filters, SortingElementCollection sorting, MetaField[] availableFields) where T : MetaObject
	{
		var resObjects = new List<T>();

		var fet = new FilterElementTransformer(metaType, filters.ToArray());
		fet.Transform();

		var set = new SortingElementTransformer(metaType, sorting.ToArray());
		set.Transform();

		foreach (var row in CustomTableRow.List(metaType.GetTableConfig(), fet.RowFilters, set.RowSorting))
		{
			resObjects.Add(MetaObjectActivator.CreateInstance<T>(metaType, row));
		}

		return resObjects.ToArray();
	}

	/// <summary>
	/// Every validator runs even after one fails, so each one's IsValid is current when OnSaving
	/// collects the failures. OnValidate runs last and may still change IsValid.
	/// </summary>
	public void Validate()
	{
		IsValid = true;

		foreach (IValidator validator in Validators)
		{
			validator.Validate();

			if (!validator.IsValid)
			{
				IsValid = false;
			};
		}

		OnValidate();
	}

	protected virtual void OnValidate()
	{ }

	#region Save
	/// <summary>
	/// Saves only when something has changed; see Save(bool).
	/// </summary>
	public void Save()
	{
		Save(false);
	}

	/// <summary>
	/// OnSaving runs before the change check, so validation can throw even when nothing would be
	/// written. The state is read after OnSaving, so changes made by PreSave extensions count. With
	/// forceSave false, an Unchanged object returns here, and any other state goes on to triggers
	/// and the write.
	/// </summary>
	public virtual void Save(bool forceSave)
	{
		OnSaving();
		var state = ObjectState;
		if (!forceSave && state == MetaObjectState.Unchanged)
		{
			return;
		}
		TriggerManager.Register(this);
		SaveObject(forceSave);
	}

	/// <summary>
	/// Activates the OnSave extensions and gives each loaded extension a PreSave call before
	/// validating. On failure it throws MetaObjectValidationException carrying only the validators
	/// that failed.
	/// </summary>
	protected virtual void OnSaving()
	{
		LoadExtensions(MetaObjectExtensionActivationType.OnSave);
		RaisePreSaveEmbeddedExtensions();

		Validate();

		if (!IsValid)
		{
			var ivc = new List<IValidator>();

			foreach (IValidator v in Validators)
			{
				if (!v.IsValid)
				{
					ivc.Add(v);
				}
			}

			throw new MetaObjectValidationException(ivc.ToArray());
		}
	}

	protected virtual void OnSaved()
	{
		RaiseSaveEmbeddedExtensions();
	}

	/// <summary>
	/// Inside one transaction, binders write each property into the row in PreSave, Update stores
	/// the row, and the key is copied back from the row so a new object has its key before PostSave
	/// runs. OnSaved and AcceptChanges run before Commit, and an exception thrown earlier skips
	/// Commit.
	/// </summary>
	private void SaveObject(bool bForceSave)
	{
		using (var tran = DataContext.Current.BeginTransaction())
		{
			// Registered so that OnTransactionCommitted runs through SaveCompleted when the
			// transaction reports success.
			tran.AddCallback(SaveCompleted, null);

			var rowSrc = GetRowSource();

			var binderCollection = new Dictionary<MetaObjectProperty, IMetaObjectPropertyBinder>();

			foreach (MetaObjectProperty mop in Properties)
			{
				var binder = MetaFieldType.GetObjectPropertyBinder(mop.GetMetaType().GetMetaType());

				if (binder != null)
				{
					binder.PreSave(this, mop, rowSrc);
				}
				binderCollection.Add(mop, binder);
			}

			rowSrc.Update();

			PrimaryKeyId = rowSrc.PrimaryKeyId;

			foreach (MetaObjectProperty mop in Properties)
			{
				var binder = binderCollection[mop];

				if (binder != null)
				{
					binder.PostSave(this, mop);
				}
			}

			OnSaved();
			// Resets every property and loaded extension and sets the state to Unchanged, so a
			// saved Created object becomes Unchanged.
			AcceptChanges();
			tran.Commit();
		}
	}

	protected virtual void OnTransactionCommitted()
	{
	}

	private void SaveCompleted(bool isSuccessful, object state)
	{
		if (isSuccessful)
		{
			OnTransactionCommitted();
		}
	}
	#endregion

	#region Delete
	/// <summary>
	/// Does nothing for an object without a key or one already deleted. Otherwise, inside one
	/// transaction, all extensions are loaded and told to delete, each binder's Delete gets the
	/// row, then the row is deleted and the state is set to Deleted.
	/// </summary>
	public virtual void Delete()
	{
		if (PrimaryKeyId.HasValue && ObjectState != MetaObjectState.Deleted)
		{
			using (var tran = DataContext.Current.BeginTransaction())
			{
				tran.AddCallback(DeleteCompleted, null);
				OnDeleting();

				TriggerManager.Register(this);

				var rowSrc = GetRowSource();

				foreach (MetaObjectProperty mop in Properties)
				{
					var binder = MetaFieldType.GetObjectPropertyBinder(mop.GetMetaType().GetMetaType());

					if (binder != null)
					{
						binder.Delete(this, mop, rowSrc);
					}
				}

				rowSrc.Delete();

				OnDeleted();
				tran.Commit();
			}
		}
	}

	protected virtual void OnDeleting()
	{
		LoadAllExtensions();
		RaiseDeleteEmbeddedExtensions();
	}

	protected virtual void OnDeleted()
	{
		ObjectState = MetaObjectState.Deleted;
	}

	private void DeleteCompleted(bool isSuccessful, object state)
	{
	}
	#endregion

	#region IMetaObjectChangeTracking Members

	/// <summary>
	/// Exposes the key as an int, with int.MinValue when there is no key.
	/// </summary>
	int IMetaObjectChangeTracking.PrimaryKeyId
	{
		get
		{
			return (int)(PrimaryKeyId ?? int.MinValue);
		}
	}

	/// <summary>
	/// Returns, in Properties order, the names of properties whose IsChanged is set; extension
	/// changes are not included.
	/// </summary>
	protected virtual string[] GetChangedFields()
	{
		var fl = new List<string>();

		foreach (MetaObjectProperty property in Properties)
		{
			if (IsFieldChanged(property.Name))
			{
				fl.Add(property.Name);
			}
		}

		return fl.ToArray();
	}

	string[] IMetaObjectChangeTracking.GetChangedFields()
	{
		return GetChangedFields();
	}

	protected virtual bool IsFieldChanged(string fieldName)
	{
		if (fieldName == null) { throw new ArgumentNullException("fieldName"); }

		return Properties[fieldName].IsChanged;
	}

	bool IMetaObjectChangeTracking.IsFieldChanged(string fieldName)
	{
		return IsFieldChanged(fieldName);
	}

	protected virtual object GetOriginalValue(string fieldName)
	{
		if (fieldName == null) { throw new ArgumentNullException("fieldName"); }

		return Properties[fieldName].OriginalValue;
	}

	object IMetaObjectChangeTracking.GetOriginalValue(string fieldName)
	{
		return GetOriginalValue(fieldName);
	}
	#endregion

	#region IChangeTracking Members

	/// <summary>
	/// True if any property has changed or any loaded extension reports a change. Extensions not
	/// yet instantiated are null and are skipped.
	/// </summary>
	protected virtual bool IsChanged
	{
		get
		{
			foreach (MetaObjectProperty property in Properties)
			{
				if (IsFieldChanged(property.Name))
				{
					return true;
				}
			}

			// Extension changes
			if (InnerExtensions.Count > 0)
			{
				foreach (var ei in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
				{
					var extension = InnerExtensions[ei];

					if (extension != null && extension.IsChanged)
					{
						return true;
					}
				}
			}

			return false;
		}
	}

	bool IChangeTracking.IsChanged
	{
		get
		{
			return IsChanged;
		}
	}

	/// <summary>
	/// Also called by SaveObject. Setting Unchanged here replaces Created, which the ObjectState
	/// getter never clears on its own.
	/// </summary>
	protected virtual void AcceptChanges()
	{
		foreach (MetaObjectProperty property in Properties)
		{
			property.AcceptChanges();
		}

		// Extension changes
		if (InnerExtensions.Count > 0)
		{
			foreach (var ei in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
			{
				var extension = InnerExtensions[ei];
				if (extension != null)
				{
					extension.AcceptChanges();
				}
			}
		}

		ObjectState = MetaObjectState.Unchanged;
	}

	void IChangeTracking.AcceptChanges()
	{
		AcceptChanges();
	}
	#endregion

	/// <summary>
	/// Refreshes the fields of this class that show values from the object referenced by property.
	/// If the property holds a PrimaryKeyId, the referenced object is loaded, which costs a query,
	/// and each dependent field takes the value of the field named in its MetaFieldName attribute.
	/// Otherwise every dependent field is set to null.
	/// </summary>
	internal void ReloadReferencedFields(MetaObjectProperty property)
	{
		var frmName = property.GetMetaType().Name;
		var toName = property.GetMetaType().ReferenceToMetaClassName;

		var mfia = GetMetaType().GetReferencedFields(frmName);

		MetaObject referenceMetaObject = null;
		if (property.Value != null && property.Value is PrimaryKeyId)
		{
			var pkId = (PrimaryKeyId)property.Value;
			referenceMetaObject = new MetaObject(DataContext.Current.GetMetaClass(toName), pkId);
		}
		foreach (var mfi in mfia)
		{
			object val = null;

			if (referenceMetaObject != null)
			{
				var metaFieldName = (string)mfi.Attributes["MetaFieldName"];
				val = referenceMetaObject.Properties[metaFieldName].Value;
			}

			Properties[mfi.Name].SetInnerValue(val, false);
		}
	}

	/// <summary>
	/// The card field's value names the card class. Null means no card, so no card properties are
	/// added.
	/// </summary>
	protected void LoadCard(CustomTableRow srcRow)
	{
		var name = (string)Properties[GetMetaType().GetCardField().Name].Value;

		if (name != null)
		{
			var mc = DataContext.Current.GetMetaClass(name);
			LoadCardProperties(srcRow, mc);
		}
	}

	/// <summary>
	/// Adds the card object's properties to this object's Properties. For a saved object the card
	/// values come from the part of the source row extracted under card plus the card class name,
	/// for example cardVip. If that part has no key, a blank card object is made and its field
	/// named after this class's key gets this object's key. Both keys are skipped, as are
	/// referenced fields whose MetaClassName attribute is this class.
	/// </summary>
	protected void LoadCardProperties(CustomTableRow srcRow, MetaClass cardMetaType)
	{
		var cardPkName = MetaClassManager.GetPrimaryKeyName(cardMetaType.Name);
		var pkName = MetaClassManager.GetPrimaryKeyName(GetMetaType().Name);

		MetaObject cardMO = null;

		if (PrimaryKeyId.HasValue)
		{
			var tName = "card" + cardMetaType.Name;
			var row = srcRow.Extract(tName);

			if (row.PrimaryKeyId.HasValue)
			{
				cardMO = MetaObjectActivator.CreateInstance(cardMetaType, row);
			}
			else
			{
				cardMO = MetaObjectActivator.CreateInstance(cardMetaType);
				cardMO.Properties[pkName].SetInnerValue(PrimaryKeyId);
			}
		}
		else
		{
			cardMO = MetaObjectActivator.CreateInstance(cardMetaType);
		}

		foreach (MetaObjectProperty mop in cardMO.Properties)
		{
			if (mop.Name != pkName && mop.Name != cardPkName)
			{
				if (mop.GetMetaType().GetOriginalMetaType().McDataType != McDataType.ReferencedField ||
(mop.GetMetaType().Attributes.GetValue<string>("MetaClassName") != GetMetaType().Name))
				{
					Properties.Add(mop);
				}
			}
		}
	}

	/// <summary>
	/// Does the same as the row-based overload but queries the card class by this object's key.
	/// Only a single match is used; zero or several matches give a blank card object linked by key.
	/// </summary>
	protected void LoadCardProperties(MetaClass cardMetaType)
	{
		var cardPkName = MetaClassManager.GetPrimaryKeyName(cardMetaType.Name);
		var pkName = MetaClassManager.GetPrimaryKeyName(GetMetaType().Name);

		MetaObject cardMO = null;

		if (PrimaryKeyId.HasValue)
		{
			var moa = List(
				cardMetaType,
				FilterElement.EqualElement(pkName, PrimaryKeyId));

			if (moa.Length == 1)
			{
				cardMO = moa[0];
			}
			else
			{
				cardMO = new MetaObject(cardMetaType);
				cardMO.Properties[pkName].SetInnerValue(PrimaryKeyId);
			}
		}
		else
		{
			cardMO = new MetaObject(cardMetaType);
		}

		foreach (MetaObjectProperty property in cardMO.Properties)
		{
			if (property.Name != pkName && property.Name != cardPkName)
			{
				if (property.GetMetaType().GetOriginalMetaType().McDataType != McDataType.ReferencedField ||
					(property.GetMetaType().Attributes.GetValue<string>("MetaClassName") != GetMetaType().Name))
				{
					Properties.Add(property);
				}
			}
		}
	}

	/// <summary>
	/// Runs when the card property changes, and does nothing unless Options shares a flag with
	/// MetaObjectOptions.Default. It walks Properties backwards so that RemoveAt does not shift
	/// entries not yet visited, and drops each property whose OwnerMetaObject is not this object,
	/// which is how card properties are told apart. It then adds the properties of the card class
	/// now named by the property.
	/// </summary>
	internal void ReloadCard(MetaObjectProperty property)
	{
		if ((Options & MetaObjectOptions.Default) == 0)
		{
			return;
		}

		// Clear OLD card attributes
		for (var index = Properties.Count - 1; index >= 0; index--)
		{
			if (Properties[index].OwnerMetaObject != this)
			{
				Properties.RemoveAt(index);
			}
		}

		if (GetMetaType().SupportsCards)
		{
			var name = (string)property.Value;

			if (name != null)
			{
				var mc = DataContext.Current.GetMetaClass(name);
				LoadCardProperties(mc);
			}
		}
	}

	/// <summary>
	/// Refreshes the fields listed by the link property. An empty link resets each field to null,
	/// or to its evaluated default when the field is not nullable. A link with a loaded target
	/// copies each field from the target field named by the matching mapping. A link without a
	/// target leaves the fields unchanged.
	/// </summary>
	internal void ReloadLinkedField(MetaObjectProperty property)
	{
		var linkValue = (MetaLink)property.Value;

		if (linkValue.IsEmpty)
		{
			foreach (string metaFieldName in property.GetMetaType().LinkInformation.LinkedFieldList)
			{
				if (Properties[metaFieldName].GetMetaType().IsNullable)
				{
					Properties[metaFieldName].SetInnerValue(null, false);
				}
				else
				{
					Properties[metaFieldName].SetInnerValue(DefaultValue.Evaluate(Properties[metaFieldName].GetMetaType()), false);
				}
			}
		}
		else
		{
			if (linkValue.HasTarget)
			{
				var mo = linkValue.Target;

				if (mo != null)
				{
					foreach (string metaFieldName in property.GetMetaType().LinkInformation.LinkedFieldList)
					{
						var mapping =
							property.GetMetaType().LinkInformation.FindMapping(mo.GetMetaType().Name, GetMetaType().Name, metaFieldName);
						Properties[metaFieldName].SetInnerValue(mo.Properties[mapping.SrcMetaFieldName].Value, false);
					}
				}
			}
		}
	}
	#endregion

	#region IMetaObjectDeleteTracking Members

	/// <summary>
	/// Throws NotSupportedException when there is no key, because this interface's key is not
	/// nullable.
	/// </summary>
	PrimaryKeyId IMetaObjectDeleteTracking.PrimaryKeyId
	{
		get
		{
			if (PrimaryKeyId == null)
			{
				throw new NotSupportedException("PrimaryKeyId is null");
			}
			return PrimaryKeyId.Value;
		}
	}

	protected virtual bool IsDeleted
	{
		get
		{
			return ObjectState == MetaObjectState.Deleted;
		}
	}

	bool IMetaObjectDeleteTracking.IsDeleted
	{
		get
		{
			return IsDeleted;
		}
	}
	#endregion

	#region IDispose Members

	/// <summary>
	/// Disposes and clears the loaded extensions before running the Dispose(bool) hook.
	/// </summary>
	public void Dispose()
	{
		RaiseDisposeEmbeddedExtensions();
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	protected virtual void Dispose(bool disposing)
	{
	}
	#endregion

	#region Clone
	/// <summary>
	/// Copies the card property on its own and excludes it from the loop, so it is set on the
	/// destination before any other value. It then copies every writable property by name, loads
	/// all extensions, and lets each extension clone itself into the destination.
	/// </summary>
	protected virtual void OnClone(MetaObject destMetaObject)
	{
		var mop = GetCardProperty();
		if (mop != null)
		{
			destMetaObject.Properties[mop.Name].Value = mop.Value;
		}

		foreach (MetaObjectProperty p in Properties)
		{
			if (!p.IsReadOnly && p != mop)
			{
				destMetaObject.Properties[p.Name].Value = p.Value;
			}
		}

		LoadAllExtensions();

		if (InnerExtensions.Count > 0)
		{
			foreach (var ei in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
			{
				var extension = InnerExtensions[ei];
				if (extension != null)
				{
					extension.Clone(destMetaObject);
				}
			}
		}
	}

	/// <summary>
	/// The copy is a fresh instance of the same meta class made by MetaObjectActivator and then
	/// filled by OnClone.
	/// </summary>
	public object Clone()
	{
		var mo = MetaObjectActivator.CreateInstance(GetMetaType());
		OnClone(mo);
		return mo;
	}

	#endregion

	#region IXmlSerializable Members

	XmlSchema IXmlSerializable.GetSchema()
	{
		return GetSchema();
	}

	protected virtual XmlSchema GetSchema()
	{
		return null;
	}

	void IXmlSerializable.ReadXml(XmlReader reader)
	{
		ReadXml(reader);
	}

	void IXmlSerializable.WriteXml(XmlWriter writer)
	{
		WriteXml(writer);
	}

	/// <summary>
	/// Expects the layout that WriteXml produces. Class and Id are read and discarded, and property
	/// names are not matched: entries are applied by position to this object's Properties, so the
	/// XML must list the same properties in the same order. Each original value is set before the
	/// current one.
	/// </summary>
	protected void ReadXml(XmlReader reader)
	{
		reader.ReadStartElement("MetaObject");
		reader.ReadStartElement("Class");
		reader.ReadString();
		reader.ReadEndElement();
		reader.ReadStartElement("Id");
		reader.ReadString();
		reader.ReadEndElement();

		reader.ReadStartElement("Properties");
		foreach (MetaObjectProperty property in Properties)
		{
			reader.ReadStartElement("P");
			reader.ReadStartElement("N");
			reader.ReadString();
			reader.ReadEndElement();

			reader.ReadStartElement("V");
			var val = ReadObjectFromXml(reader);
			reader.ReadEndElement();

			reader.ReadStartElement("OV");
			var oVal = ReadObjectFromXml(reader);
			reader.ReadEndElement();

			reader.ReadEndElement();
			property.SetInnerValue(oVal, true);
			property.SetInnerValue(val, false);
		}
		reader.ReadEndElement();

		OnReadXml(reader);

		reader.ReadEndElement();
	}

	protected virtual void OnReadXml(XmlReader reader)
	{ }

	/// <summary>
	/// Writes a MetaObject element with Class, Id (the text Null when there is no key) and
	/// Properties. Each P element holds the name N, the current value V and the original value OV,
	/// and OnWriteXml can add more before the element closes.
	/// </summary>
	protected void WriteXml(XmlWriter writer)
	{
		writer.WriteStartElement("MetaObject");
		writer.WriteStartElement("Class");
		writer.WriteString(GetMetaType().Name);
		writer.WriteEndElement();

		writer.WriteStartElement("Id");
		writer.WriteString((PrimaryKeyId.HasValue ? PrimaryKeyId.Value.ToString() : "Null"));
		writer.WriteEndElement();

		writer.WriteStartElement("Properties");
		foreach (MetaObjectProperty property in Properties)
		{
			writer.WriteStartElement("P");
			writer.WriteStartElement("N");
			writer.WriteString(property.Name);
			writer.WriteEndElement();

			writer.WriteStartElement("V");
			WriteObjectToXml(writer, property.Value);
			writer.WriteEndElement();

			writer.WriteStartElement("OV");
			WriteObjectToXml(writer, property.OriginalValue);
			writer.WriteEndElement();

			writer.WriteEndElement();
		}
		writer.WriteEndElement();

		OnWriteXml(writer);

		writer.WriteEndElement();
	}

	protected virtual void OnWriteXml(XmlWriter writer)
	{ }

	/// <summary>
	/// Each value is written as XST, its type string from AssemblyUtil, then XSV, its XmlSerializer
	/// output, and null becomes the text Null in both. Generic types use FullName, whose generic
	/// arguments are assembly-qualified, instead of ToString.
	/// </summary>
	protected virtual void WriteObjectToXml(XmlWriter writer, object value)
	{
		writer.WriteStartElement("XST");
		if (value == null)
		{
			writer.WriteString("Null");
		}
		else
		{
			if (value.GetType().IsGenericType)
			{
				writer.WriteString(AssemblyUtil.GetTypeString(value.GetType().FullName, value.GetType().Assembly.GetName().Name));
			}
			else
			{
				writer.WriteString(AssemblyUtil.GetTypeString(value.GetType().ToString(), value.GetType().Assembly.GetName().Name));
			}
		}
		writer.WriteEndElement();

		writer.WriteStartElement("XSV");
		if (value == null)
		{
			writer.WriteString("Null");
		}
		else
		{
			var xs = new XmlSerializer(value.GetType());
			xs.Serialize(writer, value);
		}
		writer.WriteEndElement();
	}

	/// <summary>
	/// Reads the pair that WriteObjectToXml writes. A type string of Null gives null after the XSV
	/// text is consumed; otherwise the type is loaded by name and the XSV content is deserialized
	/// with it.
	/// </summary>
	protected virtual object ReadObjectFromXml(XmlReader reader)
	{
		object value = null;
		reader.ReadStartElement("XST");
		var str = reader.ReadString();
		reader.ReadEndElement();
		reader.ReadStartElement("XSV");
		if (str != null && str != "Null")
		{
			var xs = new XmlSerializer(AssemblyUtil.LoadType(str));
			value = xs.Deserialize(reader);
		}
		else
		{
			reader.ReadString();
		}
		reader.ReadEndElement();
		return value;
	}
	#endregion

	#region Indexators

	/// <summary>
	/// The index follows Properties order, so it shifts when card properties are added or removed.
	/// </summary>
	public object this[int index]
	{
		get
		{
			return Properties[index].Value;
		}
		set
		{
			Properties[index].Value = value;
		}
	}

	public object this[string fieldName]
	{
		get
		{
			return Properties[fieldName].Value;
		}
		set
		{
			Properties[fieldName].Value = value;
		}
	}
	#endregion

	#region Extensions

	protected Dictionary<MetaObjectExtensionInfo, IMetaObjectExtension> InnerExtensions
	{
		get
		{
			return _extensions;
		}
		private set
		{
			_extensions = value;
		}
	}

	/// <summary>
	/// Creates one null slot per extension declared on the meta class, replacing any existing
	/// dictionary together with its loaded extensions.
	/// </summary>
	protected void InitExtensions()
	{
		InnerExtensions = new Dictionary<MetaObjectExtensionInfo, IMetaObjectExtension>();
		foreach (MetaObjectExtensionInfo extensionInfo in GetMetaType().Extensions)
		{
			InnerExtensions.Add(extensionInfo, null);
		}
	}

	/// <summary>
	/// Instantiates and initializes only the extensions that are not yet loaded and whose
	/// activation type matches. It iterates a copy of the keys because values are assigned inside
	/// the loop.
	/// </summary>
	protected virtual void LoadExtensions(MetaObjectExtensionActivationType activationType)
	{
		if (InnerExtensions.Count == 0)
			return;

		foreach (var extensionInfo in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
		{
			var extension = InnerExtensions[extensionInfo];
			if (extension == null && extensionInfo.ActivationType == activationType)
			{
				extension = extensionInfo.GetExtension();
				extension.Init(extensionInfo, this);
				InnerExtensions[extensionInfo] = extension;
			}
		}

	}

	/// <summary>
	/// Instantiates every extension that is still null, whatever its activation type.
	/// </summary>
	protected virtual void LoadAllExtensions()
	{
		if (InnerExtensions.Count == 0)
			return;

		foreach (var extensionInfo in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
		{
			var extension = InnerExtensions[extensionInfo];
			if (extension == null)
			{
				extension = extensionInfo.GetExtension();
				extension.Init(extensionInfo, this);
				InnerExtensions[extensionInfo] = extension;
			}
		}
	}

	protected bool IsExtensionActivated<T>() where T : IMetaObjectExtension, new()
	{
		return IsExtensionActivated(typeof(T));
	}

	/// <summary>
	/// Matches an extension whose declared type is assignable from extensionType, and counts it
	/// only if it is already instantiated. Unlike TryGetExtension, it never creates one.
	/// </summary>
	protected virtual bool IsExtensionActivated(Type extensionType)
	{
		if (extensionType == null) { throw new ArgumentNullException("extensionType"); }

		foreach (var info in InnerExtensions.Keys)
		{
			if (info.GetExtensionType().IsAssignableFrom(extensionType) && InnerExtensions[info] != null)
				return true;
		}
		return false;
	}

	public bool TryGetExtension<T>(out T extenson) where T : IMetaObjectExtension, new()
	{
		extenson = default(T);

		if (TryGetExtension(typeof(T), out var tExtension))
		{
			extenson = (T)tExtension;
			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Takes the first extension whose declared type is assignable from extensionType and creates
	/// and initializes it on demand, so a request can activate an extension outside its activation
	/// type. Returns false, with null, when nothing matches.
	/// </summary>
	public virtual bool TryGetExtension(Type extensionType, out IMetaObjectExtension extenson)
	{
		if (extensionType == null)
		{
			throw new ArgumentNullException("extensionType");
		}

		extenson = null;
		foreach (var info in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
		{
			if (info.GetExtensionType().IsAssignableFrom(extensionType))
			{
				extenson = InnerExtensions[info];

				if (extenson == null)
				{
					extenson = info.GetExtension();
					extenson.Init(info, this);
					InnerExtensions[info] = extenson;
				}

				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns null instead of false when no extension matches.
	/// </summary>
	public IMetaObjectExtension GetExtension(Type extensionType)
	{
		if (!TryGetExtension(extensionType, out var extension))
		{
			extension = null;
		}

		return extension;
	}

	public T GetExtension<T>() where T : IMetaObjectExtension, new()
	{
		if (!TryGetExtension<T>(out var extension))
		{
			extension = default(T);
		}

		return extension;
	}

	/// <summary>
	/// Only extensions already instantiated are notified; OnDeleting loads all of them first.
	/// </summary>
	protected virtual void RaiseDeleteEmbeddedExtensions()
	{
		foreach (var info in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
		{
			var extension = InnerExtensions[info];

			if (extension != null)
			{
				extension.Delete();
			}
		}
	}
	/// <summary>
	/// Clears the dictionary afterwards, which removes the slots as well as the instances.
	/// </summary>
	protected virtual void RaiseDisposeEmbeddedExtensions()
	{
		foreach (var info in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
		{
			var extension = InnerExtensions[info];

			if (extension != null)
			{
				extension.Dispose();
			}
		}
		InnerExtensions.Clear();
	}
	/// <summary>
	/// Called from OnSaving after the OnSave extensions are loaded. Extensions loaded earlier, on
	/// load or on request, also take part.
	/// </summary>
	protected virtual void RaisePreSaveEmbeddedExtensions()
	{
		foreach (var info in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
		{
			var extension = InnerExtensions[info];

			if (extension != null)
			{
				extension.PreSave();
			}
		}
	}

	/// <summary>
	/// Called from OnSaved, inside the save transaction and before AcceptChanges.
	/// </summary>
	protected virtual void RaiseSaveEmbeddedExtensions()
	{
		foreach (var info in new List<MetaObjectExtensionInfo>(InnerExtensions.Keys))
		{
			var extension = InnerExtensions[info];

			if (extension != null)
			{
				extension.Save();
			}
		}
	}
	#endregion

	#endregion
}
