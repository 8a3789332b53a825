/*
 * Stores customer security data as Business Foundation rows, with role assignments in
 * Security_RoleAssignmentRow and role permissions in RolePermissionRow. Assignments are converted
 * between domain objects and rows in both directions, and insert and remove first look up a row
 * matching all five assignment fields. A role is known here only through its permission rows, so
 * CreateRole writes a hidden "empty" permission row that lets a role with no permissions still be
 * found by LoadRole, which drops that name again. Role creation and deletion run inside a
 * DataContext transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers.Security;
using Mediachase.Commerce.Security;
using Mediachase.Commerce.Security.SecurityProviders.Sql;

namespace Mediachase.Commerce.Customers
{
	internal class CustomerSecurityDataRepository : ISecurityRepository
	{
		public virtual IEnumerable<SecurityRoleAssignment> ListUserSecurityRoleAssignments(Principal principal)
		{
			// Select is deferred, so each row is converted only when the caller enumerates the
			// result.
			return InnerListRoleAssignmentRows(principal).Select(row => Row2SecurityRoleAssignment(row));
		}

		public virtual void InsertSecurityRoleAssignments(SecurityRoleAssignment roleAssignment)
		{
			// The duplicate check matches principal, scope, role, check mode and owner flag
			// together, so an assignment that differs only in check mode counts as new.
			if (InnerLoadRoleAssignmentsRow(roleAssignment) != null)
			{
				throw new OperationCanceledException("Role already assigned");
			}
			Security_RoleAssignmentRow assignerRow = SecurityRoleAssignment2Row(roleAssignment);
			assignerRow.Update();
		}

		public virtual void RemoveSecurityRoleAssignments(SecurityRoleAssignment roleAssignment)
		{
			Security_RoleAssignmentRow assignerRow = InnerLoadRoleAssignmentsRow(roleAssignment);
			if (assignerRow == null)
			{
				throw new OperationCanceledException("Role assignment not found");
			}
			assignerRow.Delete();
		}

		public virtual bool RoleHaveAssignments(string roleName)
		{
			var filter = new FilterElement("Role", FilterElementType.Equal, roleName);
			// True when any assignment row names the role, whatever its principal.
			return Security_RoleAssignmentRow.List(filter).Length != 0;
		}

		#region Security role assignment data maintenance routines
		private Security_RoleAssignmentRow SecurityRoleAssignment2Row(SecurityRoleAssignment roleAssignment)
		{
			// Each conversion gets a fresh Guid key, and scope and check mode are stored as null
			// when absent.
			return new Security_RoleAssignmentRow()
			{
				PrimaryKeyId = Guid.NewGuid(),
				RoleParticipant = new Guid(roleAssignment.Principal.Identity), // principal identity should be guid for customer principal
				Role = roleAssignment.RoleName,
				Scope = roleAssignment.Scope == null ? null : roleAssignment.Scope.ScopeIdentity,
				CheckMode = roleAssignment.CheckMode == null ? null : (int)roleAssignment.CheckMode,
				IsOnlyForOwner = roleAssignment.IsOnlyForOwner
			};
		}

		private SecurityRoleAssignment Row2SecurityRoleAssignment(Security_RoleAssignmentRow row)
		{
			SecurityRoleAssignment result = null;
			var principal = Principal.CreateInstance(row.RoleParticipant.ToString());
			var role = row.Role;
			SecurityScope scope = null;
			var checkMode = row.CheckMode == null ? (SecurityCheckMode?)null : (SecurityCheckMode)row.CheckMode;
			var onlyForOwner = row.IsOnlyForOwner;

			if (!String.IsNullOrEmpty(row.Scope))
			{
				scope = new CustomerSecurityScope(PrimaryKeyId.Parse(row.Scope));
			}

			// The owner flag outranks scope: an owner-only row becomes OnlyForOwnerRoleAssignment
			// even if it stores a scope. Otherwise a row with Scope set and CheckMode 1 becomes a
			// ScopeRoleAssignment with (SecurityCheckMode)1, since checkMode.Value is read for
			// scoped rows.
			if (onlyForOwner)
			{
				result = new OnlyForOwnerRoleAssignment(principal, role);
			}
			else
			{
				if (scope != null)
				{
					result = new ScopeRoleAssignment(principal, role, scope, checkMode.Value);
				}
				else
				{
					result = new GlobalRoleAssignment(principal, role);
				}
			}

			return result;
		}

		private static IEnumerable<Security_RoleAssignmentRow> InnerListRoleAssignmentRows(Principal principal)
		{
			var principalIdFilter = new FilterElement("RoleParticipant", FilterElementType.Equal, principal.Identity);
			return Security_RoleAssignmentRow.List(principalIdFilter);
		}

		private static Security_RoleAssignmentRow InnerLoadRoleAssignmentsRow(SecurityRoleAssignment roleAssignment)
		{
			// All five conditions are combined with AND, and only the first matching row is
			// returned.
			var filter = new AndBlockFilterElement();
			filter.ChildElements.Add(new FilterElement("RoleParticipant", FilterElementType.Equal, roleAssignment.Principal.Identity));
			filter.ChildElements.Add(new FilterElement("Scope", FilterElementType.Equal, roleAssignment.Scope != null ? roleAssignment.Scope.ScopeIdentity : (object)null));
			filter.ChildElements.Add(new FilterElement("Role", FilterElementType.Equal, roleAssignment.RoleName));
			filter.ChildElements.Add(new FilterElement("CheckMode", FilterElementType.Equal, roleAssignment.CheckMode == null ? (int?)null : (int)roleAssignment.CheckMode));
			filter.ChildElements.Add(new FilterElement("IsOnlyForOwner", FilterElementType.Equal, roleAssignment.IsOnlyForOwner));
			return Security_RoleAssignmentRow.List(filter).FirstOrDefault();
		}
		#endregion

		#region Security role data maintenance routines
		/// <summary>
		/// Placeholder permission written for every role CreateRole makes, so the role has at least
		/// one row. It is kept out of Permissions by LoadRole and AddRolePermission.
		/// </summary>
		private const string SystemHiddenPermissionName = "empty";

		public virtual SecurityRole LoadRole(string roleName)
		{
			// Both null and empty names throw ArgumentNullException.
			if (String.IsNullOrEmpty(roleName))
			{
				throw new ArgumentNullException("roleName");
			}

			SecurityRole result = null;
			var permissions = new List<SecurityPermission>();

			var filter = new FilterElement("RoleName", FilterElementType.Equal, roleName);
			foreach (var row in RolePermissionRow.List(filter))
			{
				// The role is built only once a row is found, so null means no rows exist for the
				// name. A role holding only the hidden row comes back with an empty list.
				if (result == null)
				{
					result = new SecurityRole(roleName);
				}

				if (row.Permission != SystemHiddenPermissionName)
				{
					permissions.Add(new SecurityPermission(row.Permission));
				}

				result.Permissions = permissions;
			}

			return result;
		}

		public virtual SecurityRole CreateRole(string roleName, IEnumerable<SecurityPermission> permissions)
		{
			// check parameters
			if (roleName == null)
			{
				// Only null is rejected here. An empty name passes on and makes LoadRole throw.
				throw new ArgumentNullException("roleName");
			}

			if (permissions == null)
			{
				permissions = new SecurityPermission[0];
			}

			// create role
			var role = LoadRole(roleName);
			if (role != null)
			{
				throw new OperationCanceledException("Role with name " + roleName + " already exists");
			}

			role = new SecurityRole(roleName);

			// Start transaction
			using (var tran = DataContext.Current.BeginTransaction())
			{
				// Written first and its return value is ignored, because the hidden permission
				// never changes Permissions.
				AddRolePermission(role, new SecurityPermission(SystemHiddenPermissionName));

				foreach (var permission in permissions)
				{
					// AddRolePermission returns the same instance with the permission appended.
					role = AddRolePermission(role, permission);
				}
				tran.Commit();
			}

			return role;
		}

		public virtual void DeleteRole(string roleName)
		{
			// check parameters
			if (roleName == null)
			{
				throw new ArgumentNullException("roleName");
			}

			// Start transaction
			var roleFilter = new FilterElement("RoleName", FilterElementType.Equal, roleName);
			using (var tran = DataContext.Current.BeginTransaction())
			{
				// Every row for the role is deleted, the hidden one included, so LoadRole returns
				// null afterwards. Assignment rows are not touched.
				foreach (var row in RolePermissionRow.List(roleFilter))
				{
					row.Delete();
				}

				tran.Commit();
			}
		}

		public virtual SecurityRole AddRolePermission(SecurityRole role, SecurityPermission permission)
		{
			// check parameters
			if (role == null)
			{
				throw new ArgumentNullException("role");
			}

			if (permission == null)
			{
				throw new ArgumentNullException("permission");
			}

			// insert new role permission
			var result = role;
			var perRow = new RolePermissionRow()
			{
				RoleName = role.RoleName,
				Permission = permission.PermissionName
			};

			// There is no duplicate check, so adding an existing permission writes a second row.
			perRow.Update();

			if (permission.PermissionName != SystemHiddenPermissionName)
			{
				// The role passed in is changed in place and returned. Concat is deferred.
				result.Permissions = role.Permissions.Concat(new[] { permission });
			}

			return result;
		}

		public virtual SecurityRole RemoveRolePermission(SecurityRole role, SecurityPermission permission)
		{
			if (role == null)
			{
				throw new ArgumentNullException("role");
			}

			if (permission == null)
			{
				throw new ArgumentNullException("permission");
			}

			var result = role;
			var roleFilter = new FilterElement("RoleName", FilterElementType.Equal, role.RoleName);
			var permissionFilter = new FilterElement("Permission", FilterElementType.Equal, permission.PermissionName);

			// Only the first matching row is deleted. If none is found, Permissions is left
			// unchanged.
			var perRow = RolePermissionRow.List(roleFilter, permissionFilter).FirstOrDefault();

			if (perRow != null)
			{
				perRow.Delete();
				// Filtering uses Equals, so every equal entry is dropped from the list even when
				// more than one row existed.
				result.Permissions = result.Permissions.Where(x => !x.Equals(permission));
			}

			return result;
		}

		public virtual IEnumerable<SecurityRole> ListAllRegisteredRoles()
		{
			var rolePermissionRows = RolePermissionRow.List();

			foreach (var row in from rolePermissionRow in rolePermissionRows
								group rolePermissionRow by rolePermissionRow.RoleName)
			{
				// Unlike LoadRole, this keeps the hidden "empty" permission in the array. The
				// method is an iterator, so rows are read only when enumeration starts.
				yield return new SecurityRole(row.Key) {Permissions = row.Select(x => new SecurityPermission(x.Permission)).ToArray()};
			}
		}
		#endregion
	}
}
