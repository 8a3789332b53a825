using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Class for manage <see cref="MetaClass"/> view
	/// </summary>
	[Serializable()]
	public class MetaView
	{
		#region Private members
		private AccessLevel _accessLevel;
		private MetaClass _metaClass;
		private MetaClass _card;
		private string _name = String.Empty;
		private string _owner = String.Empty;
		private string _friendlyName = String.Empty;
		private List<MetaField> _availableFields = new List<MetaField>();
		private FilterElementCollection _filters = new FilterElementCollection();
		private SortingElementCollection _sorting = new SortingElementCollection();
		private GroupByElement _primaryGroupBy;
		private GroupByElement _secondaryGroupBy;
		private GroupByElement _totalGroupBy;
		private AttributeCollection _attributes = new AttributeCollection();

		private string _delayLoadMetaClassName;
		private string[] _delayLoadAvailableFieldNames;
		private string _delayLoadCardName;
		#endregion

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaView"/> class.
		/// </summary>
		public MetaView()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaView"/> class.
		/// </summary>
		/// <param name="Name">The name.</param>
		/// <param name="FriendlyName">Name of the friendly.</param>
		public MetaView(string Name, string FriendlyName)
		{
			this.Name = Name;
			this.FriendlyName = FriendlyName;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaView"/> class.
		/// </summary>
		/// <param name="AssignedMetaClass">The class.</param>
		/// <param name="Name">The name.</param>
		/// <param name="FriendlyName">Name of the friendly.</param>
		public MetaView(MetaClass AssignedMetaClass, string Name, string FriendlyName)
		{
			this.MetaClass = AssignedMetaClass;
			this.Name = Name;
			this.FriendlyName = FriendlyName;
		}
		#endregion

		/// <summary>
		/// Кому принадлежит данный вид
		/// </summary>
		public string Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}

		/// <summary>
		/// Gets or sets the access level.
		/// </summary>
		/// <value>The access level.</value>
		public AccessLevel AccessLevel
		{
			get
			{
				return _accessLevel;
			}
			set
			{
				_accessLevel = value;
			}
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the friendly.
		/// </summary>
		/// <value>The name of the friendly.</value>
		public string FriendlyName
		{
			get
			{
				return _friendlyName;
			}
			set
			{
				_friendlyName = value;
			}
		}

		/// <summary>
		/// Gets the meta class.
		/// </summary>
		/// <value>The meta class.</value>
		[XmlIgnore()]
		public MetaClass MetaClass
		{
			get
			{
				// MetaClassName sets only the name; the class is resolved from DataContext.Current
				// on first read. The check is repeated inside the lock so that two threads racing
				// here resolve it once, and the name is cleared so the lookup never runs again.
				if (_metaClass == null && !String.IsNullOrEmpty(_delayLoadMetaClassName))
				{
					lock (this)
					{
						if (_metaClass == null && !String.IsNullOrEmpty(_delayLoadMetaClassName))
						{
							_metaClass = DataContext.Current.GetMetaClass(_delayLoadMetaClassName);
							_delayLoadMetaClassName = null;
						}
					}
				}

				return _metaClass;
			}
			set
			{
				_metaClass = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the meta class.
		/// </summary>
		/// <value>The name of the meta class.</value>
		[XmlElement(ElementName = "MetaClass")]
		public string MetaClassName
		{
			get
			{
				if (this.MetaClass != null)
					return this.MetaClass.Name;
				else
					return null;
			}
			set
			{
				// Setting a name drops any resolved class, so the next read of MetaClass resolves
				// this name instead of returning a stale class.
				_delayLoadMetaClassName = value;
				_metaClass = null;
			}
		}

		/// <summary>
		/// Gets or sets the attributes.
		/// </summary>
		/// <value>The attributes.</value>
		public AttributeCollection Attributes
		{
			get
			{
				return _attributes;
			}
			set
			{
				_attributes = value;
			}
		}

		/// <summary>
		/// Доступные поля для данного вида (в контексте MetaClass, к которому принадлежит данное представление)
		/// </summary>
		/// <value>The available fields.</value>
		[XmlIgnore()]
		public List<MetaField> AvailableFields
		{
			get
			{
				// An empty list with pending names means the names have not been resolved yet. The
				// names are looked up in MetaClass.Fields, so MetaClass must be resolvable by the
				// time this runs.
				if (_availableFields.Count == 0 && _delayLoadAvailableFieldNames != null)
				{
					lock (this)
					{
						// This second check inside the lock stops two threads from both appending
						// the same fields.
						if (_availableFields.Count == 0 && _delayLoadAvailableFieldNames != null)
						{
							foreach (string Name in _delayLoadAvailableFieldNames)
								_availableFields.Add(this.MetaClass.Fields[Name]);

							_delayLoadAvailableFieldNames = null;
						}
					}
				}

				return _availableFields;
			}
		}

		/// <summary>
		/// Gets or sets the available field names.
		/// </summary>
		/// <value>The available field names.</value>
		[XmlElement(ElementName = "AvailableFields")]
		public string[] AvailableFieldNames
		{
			get
			{
				List<string> retVal = new List<string>();

				// Reading the names resolves any pending names first, so serializing a view that
				// was just deserialized returns the same names.
				foreach (MetaField field in AvailableFields)
					retVal.Add(field.Name);

				return retVal.ToArray();
			}
			set
			{
				_delayLoadAvailableFieldNames = value;
				// The list is cleared so that the getter sees a count of zero and loads the new
				// names on the next read.
				_availableFields.Clear();
			}
		}

		/// <summary>
		/// Gets the <see cref="MetaField"/> with the specified meta field name.
		/// </summary>
		/// <value></value>
		public MetaField this[string MetaFieldName]
		{
			get
			{
				// The lookup is a linear search by exact, case-sensitive name. It returns null
				// when the field is not among the available fields.

				foreach (MetaField field in AvailableFields.ToArray())
				{
					if (field.Name == MetaFieldName)
						return field;
				}

				return null;
			}
		}

		/// <summary>
		/// Gets or sets the card.
		/// </summary>
		/// <value>The card.</value>
		[XmlIgnore()]
		public MetaClass Card
		{
			get
			{
				// The card is resolved lazily, the same way as MetaClass. The CardName setter does
				// not clear _card, so a card that is already resolved wins over a name set later.
				if (_card == null && !String.IsNullOrEmpty(_delayLoadCardName))
				{
					lock (this)
					{
						if (_card == null && !String.IsNullOrEmpty(_delayLoadCardName))
						{
							_card = DataContext.Current.GetMetaClass(_delayLoadCardName);
							_delayLoadCardName = null;
						}
					}
				}
				return _card;
			}
			set
			{
				_card = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the card.
		/// </summary>
		/// <value>The name of the card.</value>
		[XmlElement(ElementName = "Card")]
		public string CardName
		{
			get
			{
				if (Card != null)
					return Card.Name;

				return null;
			}
			set
			{
				_delayLoadCardName = value;
			}
		}

		/// <summary>
		/// Gets the filters.
		/// </summary>
		/// <value>The filters.</value>
		public FilterElementCollection Filters
		{
			get
			{
				return _filters;
			}
			set
			{
				_filters = value;
			}
		}

		/// <summary>
		/// Gets the sorting.
		/// </summary>
		/// <value>The sorting.</value>
		public SortingElementCollection Sorting
		{
			get
			{
				return _sorting;
			}
			set
			{
				_sorting = value;
			}
		}

		/// <summary>
		/// Gets or sets the group by.
		/// </summary>
		/// <value>The group by.</value>
		public GroupByElement PrimaryGroupBy
		{
			get
			{
				return _primaryGroupBy;
			}
			set
			{
				_primaryGroupBy = value;
			}
		}

		/// <summary>
		/// Gets or sets the secondary group by.
		/// </summary>
		/// <value>The secondary group by.</value>
		public GroupByElement SecondaryGroupBy
		{
			get
			{
				return _secondaryGroupBy;
			}
			set
			{
				_secondaryGroupBy = value;
			}
		}

		/// <summary>
		/// Gets or sets the total group by.
		/// </summary>
		/// <value>The total group by.</value>
		public GroupByElement TotalGroupBy
		{
			get
			{
				return _totalGroupBy;
			}
			set
			{
				_totalGroupBy = value;
			}
		}

		#region CombineFilters
		/// <summary>
		/// Combines the sorting.
		/// </summary>
		/// <param name="sources">The sources.</param>
		/// <returns></returns>
		public static SortingElementCollection CombineSorting(params SortingElementCollection[] sources)
		{
			// The first source is copied as is. A later element whose Source is already present
			// only overwrites the direction of the earlier one and keeps its position. For
			// example, (A asc, B asc) combined with (B desc, C asc) gives (A asc, B desc, C asc).
			// A null or empty params array gives an empty collection.
			if (sources != null && sources.Length > 0)
			{
				SortingElementCollection retVal = new SortingElementCollection();

				if (sources[0] != null)
					retVal.AddRange(sources[0]);


				for (int sourcesCounter = 1; sourcesCounter < sources.Length; sourcesCounter++)
				{
					if (sources[sourcesCounter] != null)
					{
						for (int sortingIndex = 0; sortingIndex < sources[sourcesCounter].Count; sortingIndex++)
						{
							bool retValContainSortingItem = true;

							for (int retValSortingIndex = 0; retValSortingIndex < retVal.Count; retValSortingIndex++)
							{
								if (sources[sourcesCounter][sortingIndex].Source == retVal[retValSortingIndex].Source)
								{
									// The element is replaced in retVal only, so the elements that
									// belong to sources[0] keep their Type.
									retVal[retValSortingIndex] = sources[sourcesCounter][sortingIndex];
									retValContainSortingItem = false;
									break;
								}
							}

							if (retValContainSortingItem)
							{
								retVal.Add(sources[sourcesCounter][sortingIndex]);
							}
						}
					}
				}

				return retVal;
			}

			return new SortingElementCollection();
		}

		/// <summary>
		/// Combines the filters.
		/// </summary>
		/// <param name="metaView">The meta view.</param>
		/// <param name="Sources">The sources.</param>
		/// <returns></returns>
		public static FilterElementCollection CombineFilters(MetaView metaView, params FilterElementCollection[] Sources)
		{
			FilterElementCollection retVal = new FilterElementCollection();

			// When the view has a card, an equality filter on the class's card field comes first,
			// so every list and count through this method is limited to that card. Null
			// collections in Sources are skipped, but a null Sources array throws.
			if (metaView.Card != null)
			{
				retVal.Add(FilterElement.EqualElement(metaView.MetaClass.GetCardField().Name, metaView.Card.Name));
			}

			foreach (FilterElementCollection list in Sources)
			{
				if (list != null)
					retVal.AddRange(list);
			}

			return retVal;
		}

		#endregion

		#region List(...)
		/// <summary>
		/// Lists this instance.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public T[] List<T>() where T : MetaObject
		{
			// These overloads use the view's own Filters and, through CombineFilters, its card
			// filter. Sorting is not applied.
			return MetaObject.List<T>(this.MetaClass, CombineFilters(this, Filters).ToArray());
		}

		/// <summary>
		/// Lists this instance.
		/// </summary>
		/// <returns></returns>
		public MetaObject[] List()
		{
			return MetaObject.List(this.MetaClass, CombineFilters(this, Filters).ToArray());
		}

		/// <summary>
		/// Gets the filtered list.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="filters">The filters.</param>
		/// <returns></returns>
		public T[] List<T>(params FilterElement[] filters) where T : MetaObject
		{
			return MetaObject.List<T>(this.MetaClass, CombineFilters(this, new FilterElementCollection(filters), Filters).ToArray());
		}

		/// <summary>
		/// Gets the filtered list.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <returns></returns>
		public MetaObject[] List(params FilterElement[] filters)
		{
			return MetaObject.List(this.MetaClass, CombineFilters(this, new FilterElementCollection(filters), Filters).ToArray());
		}

		/// <summary>
		/// Gets the sorted list.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="sorting">The sorting.</param>
		/// <returns></returns>
		public T[] List<T>(params SortingElement[] sorting) where T : MetaObject
		{
			// The view's sorting comes first, so a caller's element on the same source changes
			// only the direction and leaves the precedence as it is.
			return MetaObject.List<T>(this.MetaClass, CombineSorting(Sorting, new SortingElementCollection(sorting)).ToArray());
		}

		/// <summary>
		/// Gets the sorted list.
		/// </summary>
		/// <param name="sorting">The sorting.</param>
		/// <returns></returns>
		public MetaObject[] List(params SortingElement[] sorting)
		{
			return MetaObject.List(this.MetaClass, CombineSorting(Sorting, new SortingElementCollection(sorting)).ToArray());
		}

		/// <summary>
		/// Gets the filtral and sorting list.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="filters">The filters.</param>
		/// <param name="sorting">The sorting.</param>
		/// <returns></returns>
		public T[] List<T>(FilterElementCollection filters, SortingElementCollection sorting) where T : MetaObject
		{
			return MetaObject.List<T>(this.MetaClass, CombineFilters(this, filters, Filters), CombineSorting(Sorting, sorting));
		}

		/// <summary>
		/// Gets the filtral and sorting list.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <param name="sorting">The sorting.</param>
		/// <returns></returns>
		public MetaObject[] List(FilterElementCollection filters, SortingElementCollection sorting)
		{
			return MetaObject.List(this.MetaClass, CombineFilters(this, filters, Filters), CombineSorting(Sorting, sorting));
		}

		/// <summary>
		/// Gets the filtral and sorting list.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="filters">The filters.</param>
		/// <param name="sorting">The sorting.</param>
		/// <param name="start">The start.</param>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		public T[] List<T>(FilterElementCollection filters, SortingElementCollection sorting, int start, int count) where T : MetaObject
		{
			return MetaObject.List<T>(this.MetaClass, CombineFilters(this, filters, Filters), CombineSorting(Sorting, sorting), start, count);
		}

		/// <summary>
		/// Gets the filtral and sorting list.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <param name="sorting">The sorting.</param>
		/// <param name="start">The start.</param>
		/// <param name="count">The count.</param>
		/// <returns></returns>
		public MetaObject[] List(FilterElementCollection filters, SortingElementCollection sorting, int start, int count)
		{
			return MetaObject.List(this.MetaClass, CombineFilters(this, filters, Filters), CombineSorting(Sorting, sorting), start, count);
		}

		/// <summary>
		/// Lists the specified preference.
		/// </summary>
		/// <param name="preference">The preference.</param>
		/// <returns></returns>
		public MetaObject[] List(IMetaViewPreference preference)
		{
			return List(preference, null);
		}

		/// <summary>
		/// Lists the specified preference.
		/// </summary>
		/// <param name="preference">The preference.</param>
		/// <param name="controlDelegate">The control delegate.</param>
		/// <returns></returns>
		public MetaObject[] List(IMetaViewPreference preference, ControlPropertyDelegate controlDelegate)
		{
			// With no primary grouping the list is flat: filters and sorting are merged without
			// any group rows.
			if (this.PrimaryGroupBy == null)
			{
				MetaObject[] flatList = MetaObject.List(this.MetaClass, CombineFilters(this, preference.GetFilters(), Filters), CombineSorting(Sorting, preference.GetSorting()));

				if (controlDelegate != null)
					ControlMetaObjects(flatList, controlDelegate);

				return flatList;
			}

			//Create a unordered list
			List<MetaObject> retVal = new List<MetaObject>();

			SortingElementCollection sortingCollection = new SortingElementCollection();

			//Add reference sorting when has
			if (this.MetaClass.Fields[this.PrimaryGroupBy.FieldName].IsReference)
				sortingCollection.Add(new SortingElement(this.PrimaryGroupBy.FieldName.Replace("Id", ""), this.PrimaryGroupBy.DefaultSorting));

			sortingCollection.Add(new SortingElement(this.PrimaryGroupBy.FieldName, this.PrimaryGroupBy.DefaultSorting));

			if (this.SecondaryGroupBy != null)
			{
				//Add reference sorting when has
				if (this.MetaClass.Fields[this.SecondaryGroupBy.FieldName].IsReference)
					sortingCollection.Add(new SortingElement(this.SecondaryGroupBy.FieldName.Replace("Id", ""), this.SecondaryGroupBy.DefaultSorting));

				sortingCollection.Add(new SortingElement(this.SecondaryGroupBy.FieldName, this.SecondaryGroupBy.DefaultSorting));
			}

			// The grouping sort goes first, so that later sorts only order records inside each
			// group. With no records the loop never runs and the result is empty, with no group
			// rows at all.
			MetaObject[] orderedList = MetaObject.List(this.MetaClass, CombineFilters(this, preference.GetFilters(), Filters), CombineSorting(sortingCollection, Sorting, preference.GetSorting()));

			if (controlDelegate != null)
				ControlMetaObjects(orderedList, controlDelegate);

			// Names of header fields marked HideChildValues. Their values are blanked on each
			// record once the record has been counted.
			string[] hidenFields = GetHidenFieldNames();

			object primaryKey = null;
			MetaObject primaryPreObject = null;
			MetaObject primaryPostObject = null;
			GroupByFunctionEval primaryPreFunctionEval = new GroupByFunctionEval(this.PrimaryGroupBy.PreGroupObjectFields);
			GroupByFunctionEval primaryPostFunctionEval = new GroupByFunctionEval(this.PrimaryGroupBy.PostGroupObjectFields);

			object secondaryKey = null;
			MetaObject secondaryPreObject = null;
			MetaObject secondaryPostObject = null;
			GroupByFunctionEval secondaryPreFunctionEval = null;
			GroupByFunctionEval secondaryPostFunctionEval = null;
			if (this.SecondaryGroupBy != null)
			{
				secondaryPreFunctionEval = new GroupByFunctionEval(this.SecondaryGroupBy.PreGroupObjectFields);
				secondaryPostFunctionEval = new GroupByFunctionEval(this.SecondaryGroupBy.PostGroupObjectFields);
			}

			GroupByFunctionEval totalPreFunctionEval = null;
			GroupByFunctionEval totalPostFunctionEval = null;
			MetaObject totalPreObject = null;
			MetaObject totalPostObject = null;
			if (this.TotalGroupBy != null)
			{
				totalPreFunctionEval = new GroupByFunctionEval(this.TotalGroupBy.PreGroupObjectFields);
				totalPostFunctionEval = new GroupByFunctionEval(this.TotalGroupBy.PostGroupObjectFields);
			}

			for (int objectIndex = 0; objectIndex < orderedList.Length; objectIndex++)
			{
				MetaObject eachObject = orderedList[objectIndex];
				object eachPrimaryKey = eachObject.Properties[this.PrimaryGroupBy.FieldName].Value;
				object eachSecondaryKey = null;

				if (this.SecondaryGroupBy != null)
					eachSecondaryKey = eachObject.Properties[this.SecondaryGroupBy.FieldName].Value;

				// On the first record the headers open from outermost to innermost: total, then
				// primary, then secondary.
				if (objectIndex == 0)
				{
					if (this.TotalGroupBy != null && this.TotalGroupBy.IsPreGroupObjectVisible)
					{
						totalPreObject = CreateGroupObject(this.TotalGroupBy.PreGroupObjectFields, eachObject, MetaViewGroupByType.Total, MetaViewGroupByScope.Begin, eachPrimaryKey, null);
						retVal.Add(totalPreObject);
					}

					if (this.PrimaryGroupBy.IsPreGroupObjectVisible)
					{
						primaryPreObject = CreateGroupObject(this.PrimaryGroupBy.PreGroupObjectFields, eachObject, MetaViewGroupByType.Primary, MetaViewGroupByScope.Begin, eachPrimaryKey, null);
						retVal.Add(primaryPreObject);
					}

					if (this.SecondaryGroupBy != null && this.SecondaryGroupBy.IsPreGroupObjectVisible)
					{
						secondaryPreObject = CreateGroupObject(this.SecondaryGroupBy.PreGroupObjectFields, eachObject, MetaViewGroupByType.Secondary, MetaViewGroupByScope.Begin, eachSecondaryKey, eachPrimaryKey);
						retVal.Add(secondaryPreObject);
					}
				}
				else
				{
					// Closing goes innermost first. A secondary group also closes when only the
					// primary key changes, so a secondary group never spans two primary groups.
					if (this.SecondaryGroupBy != null)
					{
						if (!Object.Equals(secondaryKey, eachSecondaryKey) || !Object.Equals(primaryKey, eachPrimaryKey))
						{
							if (this.SecondaryGroupBy.IsPostGroupObjectVisible)
							{
								// The footer gets the key and primary key of the group that is
								// closing, but its field values come from the first record of the
								// next group.
								secondaryPostObject = CreateGroupObject(this.SecondaryGroupBy.PostGroupObjectFields, eachObject, MetaViewGroupByType.Secondary, MetaViewGroupByScope.End, secondaryKey, primaryKey);
								retVal.Add(secondaryPostObject);
							}

							if (this.SecondaryGroupBy.IsPreGroupObjectVisible)
							{
								// SaveValues writes the accumulated aggregates into the header or
								// footer object that was already added to the result, then Reset
								// starts the count for the next group.
								secondaryPreFunctionEval.SaveValues(secondaryPreObject);
								secondaryPreFunctionEval.Reset();
							}

							if (this.SecondaryGroupBy.IsPostGroupObjectVisible)
							{
								secondaryPostFunctionEval.SaveValues(secondaryPostObject);
								secondaryPostFunctionEval.Reset();
							}
						}
					}

					if (!Object.Equals(primaryKey, eachPrimaryKey))
					{
						if (this.PrimaryGroupBy.IsPostGroupObjectVisible)
						{
							primaryPostObject = CreateGroupObject(this.PrimaryGroupBy.PostGroupObjectFields, eachObject, MetaViewGroupByType.Primary, MetaViewGroupByScope.End, primaryKey, null);
							retVal.Add(primaryPostObject);
						}

						if (this.PrimaryGroupBy.IsPreGroupObjectVisible)
						{
							primaryPreFunctionEval.SaveValues(primaryPreObject);
							primaryPreFunctionEval.Reset();
						}

						if (this.PrimaryGroupBy.IsPostGroupObjectVisible)
						{
							primaryPostFunctionEval.SaveValues(primaryPostObject);
							primaryPostFunctionEval.Reset();
						}
					}

					// This repeats the key test made just above. It has to come after the
					// secondary close, so that headers open outermost first.
					if (!Object.Equals(primaryKey, eachPrimaryKey))
					{
						if (this.PrimaryGroupBy.IsPreGroupObjectVisible)
						{
							primaryPreObject = CreateGroupObject(this.PrimaryGroupBy.PreGroupObjectFields, eachObject, MetaViewGroupByType.Primary, MetaViewGroupByScope.Begin, eachPrimaryKey, null);
							retVal.Add(primaryPreObject);
						}
					}

					if (this.SecondaryGroupBy != null)
					{
						if (!Object.Equals(secondaryKey, eachSecondaryKey) || !Object.Equals(primaryKey, eachPrimaryKey))
						{
							if (this.SecondaryGroupBy.IsPreGroupObjectVisible)
							{
								secondaryPreObject = CreateGroupObject(this.SecondaryGroupBy.PreGroupObjectFields, eachObject, MetaViewGroupByType.Secondary, MetaViewGroupByScope.Begin, eachSecondaryKey, eachPrimaryKey);
								retVal.Add(secondaryPreObject);
							}
						}
					}
				}

				// A record is added before it is registered, so it counts toward the groups that
				// are open, including any header opened just above.
				retVal.Add(eachObject);

				primaryPreFunctionEval.RegisterMetaObject(eachObject);
				primaryPostFunctionEval.RegisterMetaObject(eachObject);

				if (this.SecondaryGroupBy != null)
				{
					secondaryPreFunctionEval.RegisterMetaObject(eachObject);
					secondaryPostFunctionEval.RegisterMetaObject(eachObject);
				}

				if (this.TotalGroupBy != null)
				{
					totalPreFunctionEval.RegisterMetaObject(eachObject);
					totalPostFunctionEval.RegisterMetaObject(eachObject);
				}

				// After the last record every open group is closed, innermost first and total
				// last. This runs after registration, so the last record is included in the
				// totals.
				if (objectIndex == orderedList.Length - 1)
				{
					if (this.SecondaryGroupBy != null)
					{
						if (this.SecondaryGroupBy.IsPostGroupObjectVisible)
						{
							secondaryPostObject = CreateGroupObject(this.SecondaryGroupBy.PostGroupObjectFields, eachObject, MetaViewGroupByType.Secondary, MetaViewGroupByScope.End, eachSecondaryKey, eachPrimaryKey);
							retVal.Add(secondaryPostObject);
						}

						if (this.SecondaryGroupBy.IsPreGroupObjectVisible)
						{
							secondaryPreFunctionEval.SaveValues(secondaryPreObject);
							secondaryPreFunctionEval.Reset();
						}

						if (this.SecondaryGroupBy.IsPostGroupObjectVisible)
						{
							secondaryPostFunctionEval.SaveValues(secondaryPostObject);
							secondaryPostFunctionEval.Reset();
						}
					}

					if (this.PrimaryGroupBy.IsPostGroupObjectVisible)
					{
						primaryPostObject = CreateGroupObject(this.PrimaryGroupBy.PostGroupObjectFields, eachObject, MetaViewGroupByType.Primary, MetaViewGroupByScope.End, eachPrimaryKey, null);
						retVal.Add(primaryPostObject);
					}

					if (this.PrimaryGroupBy.IsPreGroupObjectVisible)
					{
						primaryPreFunctionEval.SaveValues(primaryPreObject);
						primaryPreFunctionEval.Reset();
					}

					if (this.PrimaryGroupBy.IsPostGroupObjectVisible)
					{
						primaryPostFunctionEval.SaveValues(primaryPostObject);
						primaryPostFunctionEval.Reset();
					}

					if (this.TotalGroupBy != null)
					{
						if (this.TotalGroupBy.IsPostGroupObjectVisible)
						{
							totalPostObject = CreateGroupObject(this.TotalGroupBy.PostGroupObjectFields, eachObject, MetaViewGroupByType.Total, MetaViewGroupByScope.End, eachPrimaryKey, null);
							retVal.Add(totalPostObject);
						}

						if (this.TotalGroupBy.IsPreGroupObjectVisible)
						{
							totalPreFunctionEval.SaveValues(totalPreObject);
							totalPreFunctionEval.Reset();
						}

						if (this.TotalGroupBy.IsPostGroupObjectVisible)
						{
							totalPostFunctionEval.SaveValues(totalPostObject);
							totalPostFunctionEval.Reset();
						}
					}
				}

				//Clear the hided fields
				foreach (string eachField in hidenFields)
				{
					// The values are blanked only after registration and after any header was
					// built from this record, so the aggregates and the header still see the real
					// values.
					eachObject.Properties[eachField].SetInnerValue(null);
				}

				// The keys are carried over for the next record's comparison. Object.Equals treats
				// two null keys as equal.
				secondaryKey = eachSecondaryKey;
				primaryKey = eachPrimaryKey;
			}

			return retVal.ToArray();
		}

		/// <summary>
		/// Runs the delegate over every property of every listed record, before any group rows are
		/// built.
		/// </summary>
		private void ControlMetaObjects(MetaObject[] retVal, ControlPropertyDelegate controlDelegate)
		{
			if (retVal == null)
				throw new ArgumentNullException("retVal");
			if (controlDelegate == null)
				throw new ArgumentNullException("controlDelegate");

			foreach (MetaObject eachObject in retVal)
			{
				foreach (MetaObjectProperty eachProperty in eachObject.Properties)
				{
					controlDelegate(eachProperty);
				}
			}
		}

		private string[] GetHidenFieldNames()
		{
			List<string> retVal = new List<string>();

			retVal.AddRange(GetHidenFieldNames(this.PrimaryGroupBy.PreGroupObjectFields));
			if (this.SecondaryGroupBy != null)
				retVal.AddRange(GetHidenFieldNames(this.SecondaryGroupBy.PreGroupObjectFields));

			return retVal.ToArray();
		}

		private string[] GetHidenFieldNames(List<GroupByObjectField> groupObjectFields)
		{
			List<string> retVal = new List<string>();

			foreach (GroupByObjectField eachField in groupObjectFields)
			{
				if (eachField.HideChildValues)
					retVal.Add(eachField.Name);
			}

			return retVal.ToArray();
		}

		/// <summary>
		/// Builds a synthetic group row of the view's class. The system fields MetaViewGroupByType,
		/// MetaViewGroupByScope, MetaViewGroupByKey and MetaViewGroupByPrimaryKey tell a group row
		/// apart from a record. The key is stored as a string; a null group key is stored as an empty string.
		/// </summary>
		private MetaObject CreateGroupObject(List<GroupByObjectField> groupObjectFields, MetaObject metaObject, MetaViewGroupByType groupByType, MetaViewGroupByScope groupByScope, Object key, Object primaryKey)
		{
			MetaObject retVal = new MetaObject(this.MetaClass);

			if (this.Card != null)
				retVal.Properties[this.MetaClass.GetCardField().Name].Value = Card.Name;

			//Create system fields
			retVal.Properties.Add(new MetaObjectProperty(retVal, new MetaField("MetaViewGroupByType", "MetaViewGroupByType"), groupByType));
			retVal.Properties.Add(new MetaObjectProperty(retVal, new MetaField("MetaViewGroupByScope", "MetaViewGroupByScope"), groupByScope));
			retVal.Properties.Add(new MetaObjectProperty(retVal, new MetaField("MetaViewGroupByKey", "MetaViewGroupByKey"), Convert.ToString(key)));

			if (primaryKey != null)
				retVal.Properties.Add(new MetaObjectProperty(retVal, new MetaField("MetaViewGroupByPrimaryKey", "MetaViewGroupByPrimaryKey"), primaryKey.ToString()));

			foreach (GroupByObjectField eachField in groupObjectFields)
			{
				// A Field source copies from the sample record: from the field of the same name,
				// or from the field named in ValueSource. A Custom source stores the ValueSource
				// text itself.
				if (eachField.ValueSourceType == ValueSourceType.Field)
				{
					if (String.IsNullOrEmpty(eachField.ValueSource))
						retVal.Properties[eachField.Name].SetInnerValue(metaObject.Properties[eachField.Name].Value);
					else
						retVal.Properties[eachField.Name].SetInnerValue(metaObject.Properties[eachField.ValueSource].Value);
				}
				else if (eachField.ValueSourceType == ValueSourceType.Custom)
				{
					retVal.Properties[eachField.Name].SetInnerValue(eachField.ValueSource);
				}
			}

			return retVal;
		}

		#endregion

		#region GetTotalCount
		/// <summary>
		/// Gets the total count.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <returns></returns>
		public int GetTotalCount(params FilterElement[] filters)
		{
			// Counts use filters only, including the card filter; sorting and grouping do not
			// affect the count.
			return MetaObject.GetTotalCount(this.MetaClass, CombineFilters(this, new FilterElementCollection(filters), Filters).ToArray());
		}

		/// <summary>
		/// Gets the total count.
		/// </summary>
		/// <param name="preference">The preference.</param>
		/// <returns></returns>
		public int GetTotalCount(IMetaViewPreference preference)
		{
			return MetaObject.GetTotalCount(this.MetaClass, CombineFilters(this, preference.GetFilters(), Filters).ToArray());
		}
		#endregion
	}
}
