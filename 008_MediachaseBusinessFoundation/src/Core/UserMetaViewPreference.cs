using System;
using System.Web;
using System.Xml.Serialization;
using System.Xml.XPath;
using Mediachase.BusinessFoundation.Core.Database;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Core
{
	/// <summary>
	/// Loads, saves and deletes MetaView preferences for users and default preferences.
	/// </summary>
	public static class UserMetaViewPreference
	{
		/// <summary>
		/// All preference lookups share the application-wide ASP.NET cache, so entries are visible
		/// to every request in this app domain.
		/// </summary>
		private static System.Web.Caching.Cache Cache
		{
			get
			{
				return System.Web.HttpRuntime.Cache;
			}
		}

		/// <exclude />
		private static mcweb_MetaViewPreferenceRow LoadRowFromDatabase(params FilterElement[] filters)
		{
			mcweb_MetaViewPreferenceRow row = null;

			// When several rows match, only the first one returned is used and the rest are
			// ignored.
			mcweb_MetaViewPreferenceRow[] rows = mcweb_MetaViewPreferenceRow.List(filters);
			if (rows.Length > 0)
				row = rows[0];

			return row;
		}

		/// <exclude />
		private static McMetaViewPreference LoadFromDatabase(params FilterElement[] filters)
		{
			McMetaViewPreference pref = null;

			mcweb_MetaViewPreferenceRow row = LoadRowFromDatabase(filters);
			if (row != null) {
				// The stored XML is passed through the same tag renaming as definition XML before
				// it is deserialized.
				pref = GetPreferenceFromString(row.XSMetaViewPreference);
			}

			return pref;
		}

		/// <summary>
		/// Gets the preference from string.
		/// </summary>
		/// <param name="xsMetaViewPreference">The xs meta view preference.</param>
		/// <returns></returns>
		public static McMetaViewPreference GetPreferenceFromString(string xsMetaViewPreference)
		{
			// NOTE: METAGROUP TO METALEFTFILTER
			System.Text.StringBuilder sb = new System.Text.StringBuilder(xsMetaViewPreference);
			// Older stored XML uses MetaViewPreference, _mcGroupName and _mcGroupFilters. These
			// are rewritten to the current names so that old rows still deserialize. The
			// replacements are plain text, so any matching text in values is renamed too.
			sb.Replace("<MetaViewPreference", "<McMetaViewPreference");
			sb.Replace("</MetaViewPreference", "</McMetaViewPreference");
			sb.Replace("_mcGroupName", "_mcLeftFilterName");
			sb.Replace("_mcGroupFilters", "_mcLeftFilters");

			return McXmlSerializer.GetObject<McMetaViewPreference>(sb.ToString());
		}

		/// <summary>
		/// Loads the default preference for the specifed MetaView
		/// </summary>
		/// <param name="metaViewName">Name of the view</param>
		/// <returns></returns>
		public static McMetaViewPreference LoadDefault(string metaViewName)
		{
			if (metaViewName == null)
				throw new ArgumentNullException("metaViewName");

			return LoadDefault(DataContext.Current.MetaModel.MetaViews[metaViewName]);
		}
		
		/// <summary>
		/// Loads the default preference for the specifed MetaView
		/// </summary>
		/// <param name="metaView">The view</param>
		/// <returns></returns>
		public static McMetaViewPreference LoadDefault(MetaView metaView)
		{
			if (metaView == null)
				throw new ArgumentNullException("metaView");

			McMetaViewPreference pref = null;

			// 1. For master apps, try to resolve from definition
			if (HttpContext.Current != null)
			{
				// The view definition XML wins over the database default. Its DefaultPreference
				// element is renamed so that the serializer sees the McMetaViewPreference root it
				// expects.
				XPathNavigator xPref = XmlBuilder.GetXml(StructureType.MetaView,
					new Selector(metaView.MetaClassName, metaView.Name)).CreateNavigator().SelectSingleNode("MetaView/DefaultPreference");
				if (xPref != null)
				{
					pref = GetPreferenceFromString(xPref.OuterXml.Replace("DefaultPreference", "McMetaViewPreference"));
				}
			}

			// 2. Load default from DB
			if (pref == null)
			{
				// A null PrincipalId marks the default row shared by all users.
				pref = LoadFromDatabase(FilterElement.EqualElement("MetaViewName", metaView.Name),
					FilterElement.EqualElement("PrincipalId", null));
			}

			// The MetaView is not part of the stored XML, so it is attached after loading.
			if (pref != null)
				pref.MetaView = metaView;

			return pref;
		}

		public static McMetaViewPreference Load(MetaView metaView, int principalId)
		{
			return Load(metaView, principalId, true);
		}

		public static McMetaViewPreference Load(string MetaViewName, int PrincipalId)
		{
			return Load(MetaViewName, PrincipalId, true);
		}

		public static McMetaViewPreference Load(string metaViewName, int principalId, bool loadDefaultIfNull)
		{
			return Load(DataContext.Current.MetaModel.MetaViews[metaViewName], principalId, loadDefaultIfNull);
		}

		/// <summary>
		/// Loads for the specified user, and if preference not found, loads the default.
		/// </summary>
		/// <param name="metaView">The MetaView</param>
		/// <param name="principalId">The principal id.</param>
		/// <returns></returns>
		public static McMetaViewPreference Load(MetaView metaView, int principalId, bool loadDefaultIfNull)
		{

			McMetaViewPreference pref = null;
			// Generate key
			string key = String.Format("{0}::{1}::{2}", HttpRuntime.AppDomainAppId, metaView.Name, principalId);

			pref = (McMetaViewPreference)Cache[key];
			// Check whether definition is not deleted but meta is recreated
			if (pref != null && pref.MetaView != metaView)
			{
				Cache.Remove(key);
				pref = null;
			}

			if (pref == null)
			{
				pref = LoadFromDatabase(
					FilterElement.EqualElement("MetaViewName", metaView.Name),
					FilterElement.EqualElement("PrincipalId", principalId));

				// If perference is not found for this user, load the default
				if (pref != null)
					pref.MetaView = metaView;
				else if (loadDefaultIfNull)
					pref = LoadDefault(metaView);

				if (pref != null)
					Cache.Add(key, pref, null, System.Web.Caching.Cache.NoAbsoluteExpiration, new TimeSpan(0, 10, 0), System.Web.Caching.CacheItemPriority.Normal, null);
			}

			return pref;
		}
		
		/// <summary>
		/// Saves preference as default for specific MetaView
		/// </summary>
		/// <param name="ViewPreference">The view preference.</param>
		public static void SaveDefault(McMetaViewPreference ViewPreference)
		{
			mcweb_MetaViewPreferenceRow row = LoadRowFromDatabase(
				FilterElement.EqualElement("MetaViewName", ViewPreference.MetaView.Name),
				FilterElement.EqualElement("PrincipalId", null));
			if (row == null)
			{
				row = new mcweb_MetaViewPreferenceRow();
				row.MetaViewName = ViewPreference.MetaView.Name;
				row.PrincipalId = null;
			}

			// The whole preference is serialized and overwrites any earlier XML, whether the row
			// is new or already exists.
			row.XSMetaViewPreference = McXmlSerializer.GetString(ViewPreference);
			row.Update();
		}

		/// <summary>
		/// Saves the specified preference for specified user
		/// </summary>
		/// <param name="PrincipalId">The principal id.</param>
		/// <param name="ViewPreference">The view preference.</param>
		public static void Save(int PrincipalId, McMetaViewPreference ViewPreference)
		{

			// Save into DB
			mcweb_MetaViewPreferenceRow row = LoadRowFromDatabase(
				FilterElement.EqualElement("MetaViewName", ViewPreference.MetaView.Name),
				FilterElement.EqualElement("PrincipalId", PrincipalId));
			if (row == null)
			{
				row = new mcweb_MetaViewPreferenceRow();
				row.MetaViewName = ViewPreference.MetaView.Name;
				row.PrincipalId = PrincipalId;
			}

			string test = row.XSMetaViewPreference;

			row.XSMetaViewPreference = McXmlSerializer.GetString(ViewPreference);
			row.Update();

			Cache.Remove(String.Format("{0}::{1}::{2}", HttpRuntime.AppDomainAppId, ViewPreference.MetaView.Name, PrincipalId));
		}

		/// <summary>
		/// Deletes the entry for specified user
		/// </summary>
		/// <param name="MetaViewName">Name of the view</param>
		/// <param name="PrincipalId">The principal id.</param>
		public static void Delete(string MetaViewName, int PrincipalId)
		{
			mcweb_MetaViewPreferenceRow row = LoadRowFromDatabase(
				FilterElement.EqualElement("MetaViewName", MetaViewName),
				FilterElement.EqualElement("PrincipalId", PrincipalId));

			if (row != null)
				row.Delete();

			Cache.Remove(String.Format("{0}::{1}::{2}", HttpRuntime.AppDomainAppId, MetaViewName, PrincipalId));
		}

		/// <summary>
		/// Deletes the entry for default preference for specified MetaView
		/// </summary>
		/// <param name="MetaViewName">Name of the view</param>
		public static void DeleteDefault(string MetaViewName)
		{
			mcweb_MetaViewPreferenceRow row = LoadRowFromDatabase(
				FilterElement.EqualElement("MetaViewName", MetaViewName),
				FilterElement.EqualElement("PrincipalId", null));

			if (row != null)
				row.Delete();
		}

		/// <summary>
		/// Deletes all preferences for this MetaView
		/// </summary>
		/// <param name="MetaViewName">Name of the view.</param>
		public static void DeleteAll(string MetaViewName)
		{
			// Removes the default row and every user's row for the view. Cached entries are not
			// touched.
			foreach (mcweb_MetaViewPreferenceRow row in mcweb_MetaViewPreferenceRow.List(FilterElement.EqualElement("MetaViewName", MetaViewName)))
				row.Delete();
		}

		/// <summary>
		/// Deletes all preferences for this principal
		/// </summary>
		/// <param name="PrincipalId">The principal id.</param>
		public static void DeleteAll(int PrincipalId)
		{
			// Removes this user's rows for all views. Cached entries are not touched.
			foreach (mcweb_MetaViewPreferenceRow row in mcweb_MetaViewPreferenceRow.List(FilterElement.EqualElement("PrincipalId", PrincipalId)))
				row.Delete();
		}
	}
}
