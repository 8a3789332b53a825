using System;
using System.Collections.Generic;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Core
{
	/// <summary>
	/// A Wrapper around MetaView that makes some some common operations with views available.
	/// Have in mind that all changes in this class will update view in database right away. 
	/// This method doesn't require calling Refesh nor SaveChanges afterwards.
	/// </summary>
	public static class MetaViewWrapper
	{

		/// <summary>
		/// Adds the filter.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <param name="filter">The filter.</param>
		public static void AddFilter(FilterElementCollection filters, FilterElement filter)
		{
			// Each change opens its own edit scope and saves it at once, so callers need neither
			// Refresh nor SaveChanges afterwards.
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				filters.Add(filter);

				scope.SaveChanges();
			}
		}

		/// <summary>
		/// Adds the filter.
		/// </summary>
		/// <param name="parentFilter">The parent filter.</param>
		/// <param name="filter">The filter.</param>
		public static void AddFilter(FilterElement parentFilter, FilterElement filter)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Adds the filter as a child of the parent rather than at the top level of the
				// view.
				parentFilter.ChildElements.Add(filter);

				scope.SaveChanges();
			}
		}

		/// <summary>
		/// Updates the filter.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <param name="filterUid">The filter UID.</param>
		/// <param name="filter">The filter.</param>
		public static void UpdateFilter(FilterElementCollection filters, Guid filterUid, FilterElement filter)
		{
			// Looks the filter up by UID; a missing UID leaves the view untouched without an
			// error.
			FilterElement currentFilter = filters.Find(filterUid);

			// If we don't find the filter UID then do nothing
			if (currentFilter == null)
				return;

			// The replacement must have the same filter type as the stored one, because only its
			// value is copied across.
			if (currentFilter.Type != filter.Type)
				throw new Exception("Wrong filter type");

			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				// An interval filter keeps its bounds as two child elements, start at index 0 and
				// end at index 1, so those are written instead of Value.
				if (filter is IntervalFilterElement)
				{
					// Update subvalues of interval filter
					((IntervalFilterElement)currentFilter).ChildElements[0].Value = ((IntervalFilterElement)filter).StartOfInterval;
					((IntervalFilterElement)currentFilter).ChildElements[1].Value = ((IntervalFilterElement)filter).EndOfInterval;
				}
				else
				{
					currentFilter.Value = filter.Value;
				}
				scope.SaveChanges();
			}

		}

		/// <summary>
		/// Deletes the filter.
		/// </summary>
		/// <param name="filters">The filters.</param>
		/// <param name="filterUid">The filter UID.</param>
		public static void DeleteFilter(FilterElementCollection filters, Guid filterUid)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				// Removal goes by UID inside the edit scope so the change is saved straight away.
				filters.Remove(filterUid);

				scope.SaveChanges();
			}
		}

		/// <summary>
		/// Adds the group.
		/// </summary>
		/// <param name="groups">The groups.</param>
		/// <param name="group">The group.</param>
		public static void AddGroup(GroupElementCollection groups, GroupElement group)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				groups.Add(group);
				scope.SaveChanges();
			}
		}

		/// <summary>
		/// Updates the group.
		/// </summary>
		/// <param name="groups">The groups.</param>
		/// <param name="group">The group.</param>
		public static void UpdateGroup(GroupElementCollection groups, GroupElement group)
		{
			// Groups are matched by name, so the name itself cannot be changed here; only the
			// field name and attributes are copied.
			GroupElement currentGroup = GetGroupElementByName(groups, group.Name);

			// If we don't find the group then do nothing
			if (currentGroup == null)
				return;

			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				currentGroup.FieldName = group.FieldName;
				// The attributes reference is assigned as given, replacing the whole set on the
				// stored group.
				currentGroup.Attributes = group.Attributes;
				scope.SaveChanges();
			}
		}

		/// <summary>
		/// Deletes the group.
		/// </summary>
		/// <param name="groups">The groups.</param>
		/// <param name="groupName">Name of the group.</param>
		public static void DeleteGroup(GroupElementCollection groups, string groupName)
		{
			// An unknown group name returns without opening an edit scope.
			GroupElement currentGroup = GetGroupElementByName(groups, groupName);

			// If we don't find the group then do nothing
			if (currentGroup == null)
				return;

			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				groups.Remove(currentGroup);
				scope.SaveChanges();
			}
		}

		/// <summary>
		/// Gets the group element by name.
		/// </summary>
		/// <param name="groups">The groups.</param>
		/// <param name="groupName">Name of the group.</param>
		/// <returns>Returns null if not found</returns>
		public static GroupElement GetGroupElementByName(GroupElementCollection groups, string groupName)
		{
			GroupElement group = null;
			// Returns the first group whose name matches exactly, with case-sensitive ordinal
			// comparison; later groups with the same name are never reached.
			foreach (GroupElement element in groups)
			{
				if (element.Name == groupName)
				{
					group = element;
					break;
				}
			}

			return group;
		}


		/// <summary>
		/// Updates the settings.
		/// </summary>
		/// <param name="mv">The mv.</param>
		/// <param name="friendlyName">Name of the friendly.</param>
		/// <param name="enableFilters">if set to <c>true</c> [enable filters].</param>
		/// <param name="enableGroups">if set to <c>true</c> [enable groups].</param>
		/// <param name="enableDetails">if set to <c>true</c> [enable details].</param>
		/// <param name="horizontalDetails">if set to <c>true</c> [enable horizontal details].</param>
		/// <param name="formFilterName">Name of the form filter.</param>
		/// <param name="enableChangeOrder">Enable user changing column order</param>
		/// <param name="enableClientSorting">Enable sorting on click on column name in grid header (Sorting on client)</param>
		/// <param name="customSorting">The custom sorting column Id</param>
		public static void UpdateSettings(MetaView mv, string friendlyName, bool enableFilters, bool enableGroups, bool enableDetails, bool horizontalDetails, string formFilterName, bool enableChangeOrder, bool enableClientSorting, string customSorting)
		{
			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				mv.FriendlyName = friendlyName;
				// The setting keys written here are the names other code reads from the view, so
				// renaming one stops that setting from taking effect.
				mv.Attributes["ShowFilters"] = enableFilters;
				mv.Attributes["ShowLeftFilter"] = enableGroups;
				mv.Attributes["ShowDetails"] = enableDetails;
				mv.Attributes["DetailsHorizontal"] = horizontalDetails;
				// The form filter name and custom sorting value are stored as given, including
				// null.
				mv.Attributes["FormFilterName"] = formFilterName;
				mv.Attributes["ColumnChangeOrder"] = enableChangeOrder;
				mv.Attributes["ClientSorting"] = enableClientSorting;
				mv.Attributes["CustomSorting"] = customSorting;
				scope.SaveChanges();
			}
		}

	}
}
