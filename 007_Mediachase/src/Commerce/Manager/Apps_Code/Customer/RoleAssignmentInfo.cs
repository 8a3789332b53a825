using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Mediachase.Commerce.Customers.Security;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI;

namespace Mediachase.Commerce.Manager.Apps_Code.Customer
{
	/// <summary>
	/// Holds one role assignment of a contact as plain values, so it can round-trip through a text
	/// key of the form contact|role|organization|owner flag|check mode number.
	/// </summary>
	[Serializable]
	internal class RoleAssignmentInfo
	{
		// Split delimiter
		private const string SplitDelimiter = "|";

		/// <summary>
		/// The contact id
		/// </summary>
		public PrimaryKeyId ContactId { get; set; }

		/// <summary>
		/// Role name
		/// </summary>
		public string RoleName { get; set; }

		/// <summary>
		/// Organization Id for scoped roles.
		/// </summary>
		public string Organization { get; set; }

		/// <summary>
		/// Organization name
		/// </summary>
		public string OrganizationName { get; set; }

		/// <summary>
		/// Security check mode
		/// </summary>
		public SecurityCheckMode? CheckMode { get; set; }

		/// <summary>
		/// Indicates whether role should be applied only for owner.
		/// </summary>
		public bool OnlyForOwner { get; set; }

		/// <summary>
		/// Gets the check mode friendly name.
		/// </summary>
		/// <value>The check mode friendly name.</value>
		public string CheckModeFriendlyName
		{
			get
			{
				// The undefined text is read first and only replaced when a mode is set; a missing
				// resource entry would make ToString throw here.
				string res = HttpContext.GetGlobalResourceObject("Customer", "SecurityCheckMode_Undefined").ToString();
				if (this.CheckMode != null)
				{
					res = HttpContext.GetGlobalResourceObject("Customer", "SecurityCheckMode_" + this.CheckMode.ToString()).ToString();
				}
				return res;
			}
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="RoleAssignmentInfo"/> class.
		/// </summary>
		/// <param name="contactId">The contact id.</param>
		/// <param name="roleName">Name of the role.</param>
		/// <param name="organization">The organization id.</param>
		/// <param name="organizationName">Name of the organization.</param>
		/// <param name="isOnlyForOwner">if set to <c>true</c> [is only for owner].</param>
		/// <param name="checkMode">The check mode.</param>
		private RoleAssignmentInfo(PrimaryKeyId contactId, string roleName, string organization, string organizationName, bool isOnlyForOwner, SecurityCheckMode? checkMode)
		{
			this.ContactId = contactId;
			this.RoleName = roleName;
			this.Organization = organization;
			this.CheckMode = checkMode;
			this.OrganizationName = organizationName;
			this.OnlyForOwner = isOnlyForOwner;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RoleAssignmentInfo"/> class.
		/// </summary>
		/// <param name="roleAssignment">The role assignment.</param>
		public RoleAssignmentInfo(SecurityRoleAssignment roleAssignment)
		{
			// The principal identity may be a user name, whose contact gives the key, or a raw
			// contact id; when no membership user matches, the identity itself is parsed as the key.
			MembershipUser user = Membership.GetUser(roleAssignment.Principal.Identity);
			if (user != null)
			{
				this.ContactId = CustomerContext.Current.GetContactForUser(user).PrimaryKeyId.Value;
			}
			else
			{
				this.ContactId = PrimaryKeyId.Parse(roleAssignment.Principal.Identity);
			}

			this.RoleName = roleAssignment.RoleName;

			// Global and owner-only assignments keep this placeholder name and a null
			// Organization.
			string orgName = CHelper.GetResFileString("{Customer:OrganizationEmpty}");
			if (roleAssignment.Scope != null)
			{
				CustomerSecurityScope scope = roleAssignment.Scope as CustomerSecurityScope;
				if (scope != null)
				{
					// get scope id
					this.Organization = scope.ScopeIdentity;
					orgName = scope.InnerOrganization.Name;
				}
			}
			this.CheckMode = roleAssignment.CheckMode;
			this.OrganizationName = orgName;
			this.OnlyForOwner = roleAssignment.IsOnlyForOwner;
		}

		/// <summary>
		/// Gets the role assign id.
		/// </summary>
		/// <value>The role assign id.</value>
		public string RoleAssignId
		{
			get { return this.ToString(); }
		}

		/// <summary>
		/// Parses the specified source STR.
		/// </summary>
		/// <param name="srcStr">The source STR.</param>
		/// <returns></returns>
		public static RoleAssignmentInfo Parse(string srcStr)
		{
			// Fields are read by position, so the order must match ToString. A role name or
			// organization containing the delimiter shifts every later field.
			string[] strArray = srcStr.Split(new string[] {SplitDelimiter}, StringSplitOptions.None);

			PrimaryKeyId contactId = PrimaryKeyId.Parse(strArray.FirstOrDefault());
			string roleName = strArray.Skip(1).ElementAt(0);
			string organization = strArray.Skip(2).ElementAt(0);
			bool isOnlyForOwner = Convert.ToBoolean(strArray.Skip(3).ElementAt(0));
			// The check mode is taken from the last field, which ToString writes empty when no
			// mode is set, giving null here.
			string checkModeStr = strArray.LastOrDefault() ?? string.Empty;
			SecurityCheckMode? checkMode = !string.IsNullOrEmpty(checkModeStr) ? (SecurityCheckMode?)Convert.ToInt32(checkModeStr) : null;

			// The organization name is not part of the key, so a parsed instance always carries an
			// empty name.
			return new RoleAssignmentInfo(contactId, roleName, organization, string.Empty, isOnlyForOwner, checkMode);
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Organization may be null; Join writes it as an empty field, which the conversion
			// operator treats as no scope.
			string[] strArray = new string[] {
						this.ContactId.ToString(),
						this.RoleName,
						this.Organization,
						this.OnlyForOwner.ToString(),
						this.CheckMode.HasValue ? ((int)this.CheckMode.Value).ToString() : string.Empty
			};

			return string.Join(SplitDelimiter, strArray);
		}

		/// <summary>
		/// Performs an explicit conversion from <see cref="RoleAssignmentInfo"/> to <see cref="Mediachase.Commerce.Security.SecurityRoleAssignment"/>.
		/// </summary>
		/// <param name="roleAssignInfo">The role assign info.</param>
		/// <returns>The result of the conversion.</returns>
		public static explicit operator SecurityRoleAssignment(RoleAssignmentInfo roleAssignInfo)
		{
			Principal principal = Principal.CreateInstance(roleAssignInfo.ContactId.ToString());
			SecurityRoleAssignment roleAssignment = null;
			// The owner-only flag wins over any organization, so an owner-only key with an
			// organization still yields no scope.
			if (roleAssignInfo.OnlyForOwner)
			{
				roleAssignment = new OnlyForOwnerRoleAssignment(principal, roleAssignInfo.RoleName);
			}
            else if (!string.IsNullOrEmpty(roleAssignInfo.Organization))
			{
				SecurityScope scope = new CustomerSecurityScope(PrimaryKeyId.Parse(roleAssignInfo.Organization));
				// A scoped assignment needs a check mode; with an organization but no mode, Value
				// throws.
				roleAssignment = new ScopeRoleAssignment(principal, roleAssignInfo.RoleName, scope, roleAssignInfo.CheckMode.Value);
			}
			else
			{
				roleAssignment = new GlobalRoleAssignment(principal, roleAssignInfo.RoleName);
			}

			return roleAssignment;
		}
	}
}
