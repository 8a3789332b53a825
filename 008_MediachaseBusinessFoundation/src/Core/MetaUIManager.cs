using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Core.Configuration;
using Mediachase.BusinessFoundation.Configuration;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.MetaForm;

namespace Mediachase.BusinessFoundation.Core
{
	/// <summary>
	/// This is a central point of MetaUI management
	/// </summary>
	public static class MetaUIManager
	{
		/// <summary>
		/// Gets the list of meta forms.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <returns>Array of form names</returns>
		public static string[] GetMetaFormList(string metaClassName)
		{
			// Returns one name per stored form document, in the order the manager returns them;
			// duplicates are kept as they come.
			Mediachase.BusinessFoundation.MetaForm.FormDocument[] formDocs = Mediachase.BusinessFoundation.MetaForm.SqlFormDocumentManager.GetFormDocuments(metaClassName);

			List<string> formNameList = new List<string>();

			foreach (Mediachase.BusinessFoundation.MetaForm.FormDocument doc in formDocs)
			{
				formNameList.Add(doc.Name);
			}

			return formNameList.ToArray();
		}

		#region Public Methods

		#region GetCreatableUITypes
		/// <summary>
		/// Gets the form creatable types.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="category">The category.</param>
		/// <returns></returns>
		public static MetaUITypeElement[] GetCreatableUITypes(string metaClassName, string category)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (category == null)
				throw new ArgumentNullException("category");

			// Resolves the class through the current data context, so this overload needs a
			// DataContext set up for the request.
			return GetCreatableUITypes(DataContext.Current.GetMetaClass(metaClassName), category);
		}

		/// <summary>
		/// Gets the form creatable types.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="category">The category.</param>
		/// <returns></returns>
		public static MetaUITypeElement[] GetCreatableUITypes(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass metaClass, string category)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (category == null)
				throw new ArgumentNullException("category");

			List<MetaUITypeElement> uiTypes = new List<MetaUITypeElement>();
			// Copies into a list because the Form category removes entries below; other categories
			// are returned unfiltered.
			uiTypes.AddRange(GetUITypes(metaClass, category));

			//For Form type we need to remove
			//  - all history forms
			//  - system types for which we have form
			if (category == "Form")
			{
				// Walks backwards so RemoveAt does not shift the indexes still to be visited.
				for (int i = uiTypes.Count - 1; i >= 0; i--)
				{
					MetaUITypeElement type = uiTypes[i];

					// do not show actions of history forms in selection
					if (type.DataSource == MetaUITypeDataSource.History)
					{
						uiTypes.RemoveAt(i);
						continue;
					}

					// A system type is dropped once a form document is already stored for it under
					// this class, so it cannot be created a second time.
					if (type.IsSystem && SqlFormDocumentManager.Load(metaClass.Name, type.Id) != null)
					{
						uiTypes.RemoveAt(i);
						continue;
					}
				}
			}
			return uiTypes.ToArray();
		}
		#endregion

		#region GetUITypes
		/// <summary>
		/// Gets the UI types.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="category">The category.</param>
		/// <returns></returns>
        public static MetaUITypeElement[] GetUITypes(Mediachase.BusinessFoundation.Data.Meta.Management.MetaClass metaClass, string category)
		{
			if (metaClass == null)
				throw new ArgumentNullException("metaClass");
			if (category == null)
				throw new ArgumentNullException("category");

			List<MetaUITypeElement> types = new List<MetaUITypeElement>();

			// With no configuration section loaded the result is an empty array, not null.
			if (BusinessFoundationConfigurationSection.Instance != null)
			{
				foreach (MetaUITypeLocationElement mutl in BusinessFoundationConfigurationSection.Instance.MetaUITypes)
				{
					// Class names are matched against wildcard patterns in configuration, in
					// declaration order.
					if (Mediachase.BusinessFoundation.Data.Meta.Management.WildcardUtil.PatternMatch(metaClass.Name, mutl.MetaClassName))
					{
						foreach (MetaUITypeElement mutype in mutl.Types)
						{
							if (mutype.Category == category)
								types.Add(mutype);
						}
						// Only the first matching location is used, so a broad pattern listed
						// earlier hides the types of any later, narrower one.
						break;
					}
				}
			}
			return types.ToArray();
		}

		/// <summary>
		/// Gets the UI types.
		/// </summary>
		/// <param name="metaClassName">Name of the meta class.</param>
		/// <param name="category">The category.</param>
		/// <returns></returns>
		public static MetaUITypeElement[] GetUITypes(string metaClassName, string category)
		{
			if (metaClassName == null)
				throw new ArgumentNullException("metaClassName");
			if (category == null)
				throw new ArgumentNullException("category");

			return GetUITypes(DataContext.Current.GetMetaClass(metaClassName), category);
		}

		#endregion

		/// <summary>
		/// Gets the meta UI type.
		/// </summary>
		/// <param name="metaClass">Meta class name.</param>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public static MetaUITypeElement GetMetaUIType(string metaClass, string id)
		{
			if (BusinessFoundationConfigurationSection.Instance != null)
			{
				// Unlike GetUITypes, this keeps searching past the first matching location until a
				// type with the id is found.
				foreach (MetaUITypeLocationElement mutl in BusinessFoundationConfigurationSection.Instance.MetaUITypes)
				{
					if (Mediachase.BusinessFoundation.Data.Meta.Management.WildcardUtil.PatternMatch(metaClass, mutl.MetaClassName))
					{
						foreach (MetaUITypeElement mutype in mutl.Types)
						{
							if (mutype.Id == id)
								return mutype;
						}
					}
				}
			}
			// Null when no matching location holds the id or no configuration section is loaded.
			return null;
		}

		/// <summary>
		/// Checks whether the meta UI type is system.
		/// </summary>
		/// <param name="metaClass">The meta class.</param>
		/// <param name="id">The id.</param>
		/// <returns></returns>
		public static bool MetaUITypeIsSystem(string metaClass, string id)
		{
			MetaUITypeElement ui = GetMetaUIType(metaClass, id);
			// Throws NullReferenceException when GetMetaUIType finds no type for the id.
			return ui.IsSystem;
		}
		#endregion

	}
}
