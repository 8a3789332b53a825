/*
 * Stores per-class, per-place grid view settings (field set, filters, sorting, column UI,
 * grouping) as XML-serialized ListViewProfile objects in mcweb_ListViewProfile rows. It also reads
 * read-only system profiles from a .bafgrid definition or from XML files. GetSystemProfiles merges
 * database system rows with file-based ones, dropping a file profile whose Id already came from
 * the database, and caches the merged array under a key built from the class and place names.
 * GetProfiles appends the custom rows the user owns or that are public. Saves and field-deletion
 * cleanup clear the whole cache category, while DeleteCustomProfile drops a single key. Init must
 * run for the deletion event handlers that prune stored rows to be attached.
 */
#region Using Derectives
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Data;
using System.Web.Security;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Security.Permissions;

using Mediachase.BusinessFoundation.XmlObjectModel;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;
#endregion

namespace Mediachase.BusinessFoundation.Core
{
	/// <summary>
	/// User profile on grid list wiev
	/// </summary>
	[Serializable]
	public class ListViewProfile
	{
		#region Constants
		public const string ListViewProfileCategory = "ListViewProfile";
		public const string SystemProfileListKeyName = "SystemProfileList";
		#endregion

        // to force a type, declare a static array of the 
        // extra types you wish to include like this:
        static Type[] exSerTypes = new Type[] { typeof(int[]), typeof(double[]), typeof(decimal[]), typeof(Mediachase.BusinessFoundation.Data.PrimaryKeyId[]), typeof(string[]), typeof(DateTime[]), typeof(object[]) };
        /// <summary>
        /// Built once and shared by GetString and GetObject. The extra array types let the
        /// serializer write and read object-typed members that hold arrays of those types.
        /// </summary>
        static XmlSerializer listViewProfileXmlSerializer = new XmlSerializer(typeof(Mediachase.BusinessFoundation.Core.ListViewProfile), exSerTypes);

		#region GetString
		/// <summary>
		/// Serializes into memory and decodes the written bytes as UTF-8. GetBuffer returns the
		/// stream's whole internal buffer, which can be longer than the data, so Length bounds the
		/// decode.
		/// </summary>
		static string GetString(ListViewProfile value)
		{
			using (MemoryStream memoryStream = new MemoryStream())
			{
                listViewProfileXmlSerializer.Serialize(memoryStream, value);

				return Encoding.UTF8.GetString(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
			}
		}
		#endregion

		#region GetObject
		/// <summary>
		/// Null or empty text yields null. The callers in this class set properties on the result
		/// straight away, so they rely on the stored text being non-empty.
		/// </summary>
		static ListViewProfile GetObject(string value)
		{
			if (String.IsNullOrEmpty(value))
				return null;

            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
            {
                return (ListViewProfile)listViewProfileXmlSerializer.Deserialize(memoryStream);
            }
		}
		#endregion

		#region Fields
		/// <summary>
		/// For profiles read from database rows, this is overwritten with the row's ViewName after
		/// deserialization.
		/// </summary>
		string _id = null;
		string _name = null;

		bool _isSystem = false;
		bool _isPublic = false;
		/// <summary>
		/// Set to true only for profiles loaded from XML files in GetSystemProfiles.
		/// </summary>
		bool _readonly = false;

		string _fieldSetName = null;

		List<string> _fieldSet = new List<string>();
		FilterElementCollection _filters = new FilterElementCollection();
		SortingElementCollection _sorting = new SortingElementCollection();

		ColumnPropertiesCollection _ui = new ColumnPropertiesCollection();

		string _groupByFieldName = null;

		#region Serialize/Unserialize
		/// <summary>
		/// Guards Init and Uninit so the event handlers are attached at most once. The field is
		/// static, so all callers share it.
		/// </summary>
		public static bool isInit = false;
		#endregion
		#endregion

		#region Constructors

		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the id.
		/// </summary>
		/// <value>The id.</value>
		public string Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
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
		/// Gets or sets a value indicating whether this instance is system.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is system; otherwise, <c>false</c>.
		/// </value>
		public bool IsSystem
		{
			get
			{
				return _isSystem;
			}
			set
			{
				_isSystem = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is public.
		/// </summary>
		/// <value><c>true</c> if this instance is public; otherwise, <c>false</c>.</value>
		public bool IsPublic
		{
			get
			{
				return _isPublic;
			}
			set
			{
				_isPublic = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="ListViewProfile"/> is readonly.
		/// </summary>
		/// <value><c>true</c> if readonly; otherwise, <c>false</c>.</value>
		public bool ReadOnly
		{
			get
			{
				return _readonly;
			}
			set
			{
				_readonly = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the field set.
		/// </summary>
		/// <value>The name of the field set.</value>
		public string FieldSetName
		{
			get
			{
				return _fieldSetName;
			}
			set
			{
				_fieldSetName = value;
			}
		}

		/// <summary>
		/// Gets or sets the field set.
		/// </summary>
		/// <value>The field set.</value>
		public List<string> FieldSet
		{
			get
			{
				return _fieldSet;
			}
			set
			{
				_fieldSet = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the group by field.
		/// </summary>
		/// <value>The name of the group by field.</value>
		public string GroupByFieldName
		{
			get
			{
				return _groupByFieldName;
			}
			set
			{
				_groupByFieldName = value;
			}
		}

		/// <summary>
		/// Gets or sets the filters.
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
		/// Gets or sets the sorting.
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
		/// Gets or sets the columns UI.
		/// </summary>
		/// <value>The columns UI.</value>
		[XmlArrayItem("Column")]
		public ColumnPropertiesCollection ColumnsUI
		{
			get
			{
				return _ui;
			}
			set
			{
				_ui = value;
			}
		}
		#endregion

		#region Private Static Methods
		/// <summary>
		/// Uses "@" as the view name, and also as the place name when placeName is null or empty,
		/// then delegates to the three-argument overload.
		/// </summary>
		static FileDescriptor[] GetFilesSingleSelector(string className, string placeName)
		{
			return GetFilesSingleSelector(className, "@", String.IsNullOrEmpty(placeName) ? "@" : placeName);
		}

		/// <summary>
		/// Looks up *.xml files under "ListViewProfiles" that match the class, view and place
		/// selector. A null argument throws instead of being passed on.
		/// </summary>
		static FileDescriptor[] GetFilesSingleSelector(string className, string viewName, string placeName)
		{
			if (className == null)
				throw new ArgumentNullException("className");
			if (viewName == null)
				throw new ArgumentNullException("viewName");
			if (placeName == null)
				throw new ArgumentNullException("placeName");

			return FileResolver.GetFiles("ListViewProfiles", "*.xml", new Selector(className, viewName, placeName));
		}

		/// <summary>
		/// Returns the first row in List order that matches class, view and place, or null if none
		/// match. There is no IsSystem or user filter, so the row can be either a system or a
		/// custom one.
		/// </summary>
		static Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow FindListViewProfileRow(string className, string viewName, string placeName)
		{
			Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow[] rows = Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow.List(
						FilterElement.EqualElement("MetaClassName", className),
						FilterElement.EqualElement("ViewName", viewName),
						FilterElement.EqualElement("PlaceName", placeName));

			foreach (Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow row in rows)
				return row;

			return null;
		}
		#endregion

		#region ConvertBafGridToListViewProfile
		/// <summary>
		/// Copies identity, flags, grouping, columns and field set. Column width becomes a string.
		/// Filters and Sorting keep the empty collections from the field initializers, and ReadOnly
		/// stays false, unlike profiles read from XML files.
		/// </summary>
		internal static ListViewProfile ConvertBafGridToListViewProfile(BafGridListViewProfile profile)
		{
			ListViewProfile lvp = new ListViewProfile();
			lvp.Id = profile.Id;
			lvp.IsPublic = profile.IsPublic;
			lvp.IsSystem = profile.IsSystem;
			lvp.Name = profile.Name;
			lvp.GroupByFieldName = profile.GroupByFieldName;

			lvp.ColumnsUI = new ColumnPropertiesCollection();
			foreach (BafGridListViewProfileColumn column in profile.ColumnsUI)
			{
				lvp.ColumnsUI.Add(new ColumnProperties(column.field, column.width.ToString(), column.title));
			}

			lvp.FieldSet = new List<string>();
			foreach (string fieldName in profile.FieldSet)
			{
				lvp.FieldSet.Add(fieldName);
			}

			lvp.FieldSetName = profile.FieldSetName;

			return lvp;
		}
		#endregion

		#region GetSystemProfiles
		/// <summary>
		/// Gets the system profiles.
		/// </summary>
		/// <param name="className">Name of the class.</param>
		/// <returns></returns>
		public static ListViewProfile[] GetSystemProfiles(string className, string placeName)
		{
			if (className == null)
				throw new ArgumentNullException("className");

			// With className "Contact" and a null placeName, this gives
			// "SystemProfileList::Contact::". DeleteCustomProfile builds the same key to evict it.
			string cacheKey = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{2}::{0}::{1}", className, placeName ?? String.Empty, SystemProfileListKeyName);
			ListViewProfile[] result;
			// On a cache miss, the list is rebuilt from the database and files and then stored. On
			// a hit, the cached array is returned, so callers share the same profile instances.
			if (!DataCache.TryGetValue<ListViewProfile[]>(ListViewProfileCategory, String.Empty, cacheKey, out result))
			{
				List<ListViewProfile> profiles = new List<ListViewProfile>();

				// Hashtable for checking of existing same profile id in XML profiles and DB system profiles
				Dictionary<string, string> existingProfileIdHash = new Dictionary<string, string>();

				// Load profile from DB
				Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow[] viewRows = null;

				// An empty place widens the query to the system rows of every place for this
				// class.
				if (String.IsNullOrEmpty(placeName))
				{
					viewRows = Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow.List(
						FilterElement.EqualElement("MetaClassName", className),
						FilterElement.EqualElement("IsSystem", true));
				}
				else
				{
					viewRows = Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow.List(
						FilterElement.EqualElement("MetaClassName", className),
						FilterElement.EqualElement("PlaceName", placeName),
						FilterElement.EqualElement("IsSystem", true));
				}

				foreach (Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow viewRow in viewRows)
				{
					// Database rows get their Id from ViewName and are always marked system and
					// public, whatever the stored XML says.
					ListViewProfile profile = GetObject(viewRow.XSListViewProfile);
					profile.Id = viewRow.ViewName;
					profile.IsSystem = true;
					profile.IsPublic = true;
					profiles.Add(profile);
					// Two system rows with the same ViewName for this class (possible when
					// placeName is empty and rows from several places match) share one key here.
					existingProfileIdHash[profile.Id] = null;
				}

				// Load profiles from file
				FileDescriptor[] files = GetFilesSingleSelector(className, placeName);
				// A .bafgrid profile with a non-null Id takes priority. When one exists, the XML
				// files are not read at all, though the file list is still handed to the cache at
				// 415.
				BafGrid grid = XmlModelHelper.GetBafGrid(placeName, className);
				ListViewProfile listViewProfile = null;

				// Convert from *.bafgrid
				if (grid != null && grid.ListViewProfile != null && grid.ListViewProfile.Id != null)
				{
					listViewProfile = ConvertBafGridToListViewProfile(grid.ListViewProfile);
					// A database system row with the same Id hides the .bafgrid profile.
					if (!existingProfileIdHash.ContainsKey(listViewProfile.Id))
						profiles.Add(listViewProfile);
				}
				else
				{
					// Load from File list view profile
					foreach (FileDescriptor file in files)
					{
						XmlDocument doc = new XmlDocument();
						// With no resolver, external DTDs and entities referenced by the file are
						// not fetched while loading.
						doc.XmlResolver = null;
						doc.Load(file.FilePath);
						// The loaded document is turned back into text so GetObject can
						// deserialize it with the shared serializer.
						listViewProfile = GetObject(doc.InnerXml);
						listViewProfile.IsSystem = true;
						listViewProfile.IsPublic = true;
						listViewProfile.ReadOnly = true;
						// Only database Ids are in the hash, and file Ids are not added to it. So
						// two files that share an Id are both kept.
						if (!existingProfileIdHash.ContainsKey(listViewProfile.Id))
							profiles.Add(listViewProfile);
					}
				}

				result = profiles.ToArray();
				// The file descriptors are handed to DataCache together with the result under the
				// same category and key.
				DataCache.Add(ListViewProfileCategory, files, String.Empty, cacheKey, result);
			}
			return result;
		}
		#endregion

		#region GetProfiles
		/// <summary>
		/// Gets the system and custom profiles available to the user.
		/// </summary>
		/// <param name="className">Name of the class.</param>
		/// <returns></returns>
		public static ListViewProfile[] GetProfiles(string className, string placeName, Guid userUid)
		{
			return InnerGetProfiles(className, placeName, userUid);
		}

		public static ListViewProfile[] GetProfiles(string className, string placeName, int userId)
		{
			return InnerGetProfiles(className, placeName, userId);
		}

		/// <summary>
		/// userId arrives boxed as an int or a Guid. A Guid selects the UserUid column; anything
		/// else uses UserId.
		/// </summary>
		static ListViewProfile[] InnerGetProfiles(string className, string placeName, object userId)
		{
			if (className == null)
				throw new ArgumentNullException("className");

			List<ListViewProfile> profiles = new List<ListViewProfile>();

			// Add system profiles
			profiles.AddRange(GetSystemProfiles(className, placeName));

			// The custom rows returned are those owned by the user or public, for this class, that
			// are not system rows. Unlike GetSystemProfiles, placeName is matched exactly here
			// even when it is empty. System profiles come first in the result.
			string userIdKey = "UserId";
			if (userId.GetType() == typeof(Guid))
				userIdKey = "UserUid";

			// Load custom profiles
			foreach (Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow viewRow in Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow.List(
				new OrBlockFilterElement(
							FilterElement.EqualElement(userIdKey, userId),
							FilterElement.EqualElement("IsPublic", true)
						),
				FilterElement.EqualElement("MetaClassName", className),
				FilterElement.EqualElement("PlaceName", placeName),
				FilterElement.EqualElement("IsSystem", false)
				))
			{
				ListViewProfile profile = GetObject(viewRow.XSListViewProfile);
				profile.Id = viewRow.ViewName;
				profile.IsSystem = false;
				// Custom profiles take IsPublic from the row, not from the stored XML.
				profile.IsPublic = viewRow.IsPublic;
				profiles.Add(profile);
			}

			return profiles.ToArray();
		}
		#endregion

		#region Load
		/// <summary>
		/// Loads the profile.
		/// </summary>
		/// <returns></returns>
		public static ListViewProfile Load(string className, string viewName, string placeName)
		{
			// System profiles are checked first. For viewName "abc", an Id of "abc" or "{abc}"
			// matches. For a viewName that already contains "{", only an exact match counts. After
			// that comes the database lookup, which does not check the user, and null is returned
			// if nothing is found.
			if (className == null)
				throw new ArgumentNullException("className");
			if (viewName == null)
				throw new ArgumentNullException("viewName");

			// Load System Profile
			foreach (ListViewProfile prof in GetSystemProfiles(className, placeName))
				if (prof.Id == viewName || prof.Id == (viewName.Contains("{") ? viewName : "{" + viewName + "}"))
					return prof;

			// Load Custom Profile
			Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow row = FindListViewProfileRow(className, viewName, placeName);

			if (row != null)
			{
				ListViewProfile profile = GetObject(row.XSListViewProfile);
				profile.Id = row.ViewName;
				profile.IsSystem = false;
				profile.IsPublic = row.IsPublic;
				return profile;
			}

			return null;
		}
		#endregion

		#region Save

		#region SaveCustomProfile
		public static void SaveCustomProfile(string className, string placeName, int userId, ListViewProfile profile)
		{
			InnerSaveCustomProfile(className, placeName, userId, profile);
		}

		public static void SaveCustomProfile(string className, string placeName, Guid userUid, ListViewProfile profile)
		{
			InnerSaveCustomProfile(className, placeName, userUid, profile);
		}

		/// <summary>
		/// Updates the row with the same class, profile Id and place, or creates one. IsSystem is
		/// not assigned, so an existing row keeps its flag. An int owner fills UserId. A Guid owner
		/// sets UserId to -1 and fills UserUid. The profile is then re-serialized into the row.
		/// </summary>
		static void InnerSaveCustomProfile(string className, string placeName, object userId, ListViewProfile profile)
		{
			if (className == null)
				throw new ArgumentNullException("className");
			if (profile == null)
				throw new ArgumentNullException("profile");

			Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow row = FindListViewProfileRow(className, profile.Id, placeName);

			if (row == null)
				row = new Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow();

			row.MetaClassName = className;
			row.ViewName = profile.Id;
			row.PlaceName = placeName;
			row.IsPublic = profile.IsPublic;

			if (userId.GetType() == typeof(int))
			{
				row.UserId = (int)userId;
			}
			else if (userId.GetType() == typeof(Guid))
			{
				row.UserId = -1;
				row.UserUid = (Guid)userId;
			}

			row.XSListViewProfile = GetString(profile);

			row.Update();
			// The whole category is cleared rather than one key, since cached system lists for an
			// empty place also cover rows of every place.
			DataCache.RemoveByCategory(ListViewProfileCategory);
		}
		#endregion

		#region SaveSystemProfile
		public static void SaveSystemProfile(string className, string placeName, Guid userUid, ListViewProfile profile)
		{
			InnerSaveSystemProfile(className, placeName, userUid, profile);
		}

		public static void SaveSystemProfile(string className, string placeName, int userId, ListViewProfile profile)
		{
			InnerSaveSystemProfile(className, placeName, userId, profile);
		}

		/// <summary>
		/// Same as the custom save, but the row is forced to IsSystem true. After the cache is
		/// cleared, the next GetSystemProfiles reads it, and its Id then hides a file or .bafgrid
		/// profile with the same Id.
		/// </summary>
		static void InnerSaveSystemProfile(string className, string placeName, object userId, ListViewProfile profile)
		{
			if (className == null)
				throw new ArgumentNullException("className");
			if (profile == null)
				throw new ArgumentNullException("profile");

			Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow row = FindListViewProfileRow(className, profile.Id, placeName);

			if (row == null)
				row = new Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow();

			row.MetaClassName = className;
			row.ViewName = profile.Id;
			row.PlaceName = placeName;
			row.IsPublic = profile.IsPublic;

			row.IsSystem = true;

			if (userId.GetType() == typeof(int))
			{
				row.UserId = (int)userId;
			}
			else if (userId.GetType() == typeof(Guid))
			{
				row.UserId = -1;
				row.UserUid = (Guid)userId;
			}

			row.XSListViewProfile = GetString(profile);

			row.Update();
			DataCache.RemoveByCategory(ListViewProfileCategory);
		}
		#endregion
		#endregion

		#region Delete
		/// <summary>
		/// Deletes custom profile.
		/// </summary>
		/// <param name="className">Name of the class.</param>
		/// <param name="placeName">Name of the place.</param>
		/// <param name="profile">The profile.</param>
		public static void DeleteCustomProfile(string className, string placeName, ListViewProfile profile)
		{
			if (profile == null)
				throw new ArgumentNullException("profile");

			// The argument order changes here. The profile Id goes to the viewName parameter of
			// the overload.
			DeleteCustomProfile(className, profile.Id, placeName);
		}

		/// <summary>
		/// Deletes the custom profile.
		/// </summary>
		/// <param name="className">Name of the class.</param>
		/// <param name="viewName">Name of the view.</param>
		public static void DeleteCustomProfile(string className, string viewName, string placeName)
		{
			// This overload expects a matching row to exist, since Delete is called directly on
			// the lookup result.
			if (className == null)
				throw new ArgumentNullException("className");
			if (viewName == null)
				throw new ArgumentNullException("viewName");

			FindListViewProfileRow(className, viewName, placeName).Delete();

			string cacheKey = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{2}::{0}::{1}", className, placeName ?? String.Empty, SystemProfileListKeyName);
			// Only the key for this exact place, or for an empty place, is evicted. Lists cached
			// under other place keys for the same class stay cached.
			DataCache.Remove(ListViewProfileCategory, String.Empty, cacheKey);
		}
		#endregion

		#region CanDelete
		public static bool CanDelete(string className, string viewName, string placeName, int userId)
		{
			return InnerCanDelete(className, viewName, placeName, userId);
		}

		public static bool CanDelete(string className, string viewName, string placeName, Guid userUid)
		{
			return InnerCanDelete(className, viewName, placeName, userUid);
		}

		/// <summary>
		/// Any system profile Id, compared exactly without the braces that Load accepts, gives
		/// false. For a custom row, the result is true only when userId equals the row's UserId
		/// (for an int) or UserUid (for a Guid). A missing row gives false. Other userId types
		/// throw only when a row exists.
		/// </summary>
		static bool InnerCanDelete(string className, string viewName, string placeName, object userId)
		{
			if (userId == null)
				throw new ArgumentNullException("userId");

			// Load System Profile
			foreach (ListViewProfile prof in GetSystemProfiles(className, placeName))
				if (prof.Id == viewName)
					return false;

			bool isProhibiteDelete = false;

			// Load Custom Profile
			Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow row = FindListViewProfileRow(className, viewName, placeName);

			if (row != null)
			{
				if (userId.GetType() == typeof(int))
				{
					isProhibiteDelete = userId.Equals(row.UserId);
				}
				else if (userId.GetType() == typeof(Guid))
				{
					isProhibiteDelete = userId.Equals(row.UserUid);
				}
				else
					throw new ArgumentException("userId unsupported type");
			}

			return isProhibiteDelete;
		}
		#endregion

		#region Init/Uninit
		public static void Init()
		{
			if (!isInit)
			{
				// Double-checked locking on the type object. The outer test skips the lock once
				// initialized, and the inner test stops two racing threads from both subscribing.
				lock (typeof(ListViewProfile))
				{
					if (!isInit)
					{
						MetaClassManager.MetaClassDeleting += new EventHandler<MetaClassEventArgs>(MetaClassManager_MetaClassDeleting);
						MetaClassManager.MetaFieldDeleting += new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldDeleting);

						isInit = true;
					}
				}
			}
		}

		public static void Uninit()
		{
			if (isInit)
			{
				lock (typeof(ListViewProfile))
				{
					if (isInit)
					{
						// A newly created delegate removes the earlier subscription because
						// delegate equality compares target and method.
						MetaClassManager.MetaClassDeleting -= new EventHandler<MetaClassEventArgs>(MetaClassManager_MetaClassDeleting);
						MetaClassManager.MetaFieldDeleting -= new EventHandler<MetaFieldEventArgs>(MetaClassManager_MetaFieldDeleting);

						isInit = false;
					}
				}
			}
		}

		/// <summary>
		/// Deletes every row for the class being deleted, whether system or custom, for all places
		/// and users.
		/// </summary>
		static void MetaClassManager_MetaClassDeleting(object sender, MetaClassEventArgs e)
		{
			foreach (Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow row in Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow.List(
				FilterElement.EqualElement("MetaClassName", e.MetaClass.Name)))
			{
				row.Delete();
			}
		}

		/// <summary>
		/// For each row of the field's class, the stored profile is deserialized and every
		/// reference to the field is removed from the field set, columns, filters and sorting. Only
		/// changed rows are written back, and each write clears the cache category. The .bafgrid
		/// and XML file profiles are not touched.
		/// </summary>
		static void MetaClassManager_MetaFieldDeleting(object sender, MetaFieldEventArgs e)
		{
			foreach (Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow row in Mediachase.BusinessFoundation.Core.Database.mcweb_ListViewProfileRow.List(
				FilterElement.EqualElement("MetaClassName", e.MetaClass.Name)))
			{
				bool _wasModification = false;

				// Convert to object
				ListViewProfile profile = GetObject(row.XSListViewProfile);

				// Remove from Fieldset
				for (int i = profile.FieldSet.Count - 1; i >= 0; i--)
				{
					if (profile.FieldSet[i] == e.MetaField.Name)
					{
						profile.FieldSet.RemoveAt(i);
						_wasModification = true;
					}
				}

				// remove from Columns
				for (int i = profile.ColumnsUI.Count - 1; i >= 0; i--)
				{
					if (profile.ColumnsUI[i].Field == e.MetaField.Name)
					{
						profile.ColumnsUI.RemoveAt(i);
						_wasModification = true;
					}
				}

				// remove from Filters
				foreach (FilterElement filterElement in profile.Filters.GetListBySource(e.MetaField.Name))
				{
					// Each filter returned for the field's source name is removed by its Uid.
					// Finding any such filter marks the row for rewriting.
					profile.Filters.Remove(filterElement.Uid, true);
					_wasModification = true;
				}

				// remove from Sorting
				for (int i = profile.Sorting.Count - 1; i >= 0; i--)
				{
					if (profile.Sorting[i].Source == e.MetaField.Name)
					{
						profile.Sorting.RemoveAt(i);
						_wasModification = true;
					}
				}

				// Convert to XML
				if (_wasModification)
				{
					row.XSListViewProfile = GetString(profile);
					row.Update();
					DataCache.RemoveByCategory(ListViewProfileCategory);
				}
			}
		}
		#endregion
	}
}
