/*
 * Describes a role granted to a principal, optionally narrowed by a scope, a check mode and an
 * owner-only flag. Equality compares those five values. Subclasses supply CreateInstance so that
 * Clone can create the right concrete type before copying the fields into it.
 */
using System;

namespace Mediachase.Commerce.Security
{
    public abstract class SecurityRoleAssignment : ICloneable
    {
        protected abstract SecurityRoleAssignment CreateInstance();
        public Principal Principal { get; set; }
        public string RoleName { get; set; }
        public SecurityScope Scope { get; set; }
        public SecurityCheckMode? CheckMode { get; set; }
        public bool IsOnlyForOwner { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj == this)
                return true;

            bool isEqual = false;
            SecurityRoleAssignment sra = obj as SecurityRoleAssignment;
            // Principals are compared by Identity using ==, scopes through SecurityScope equality,
            // and the nullable CheckMode by value, so two null modes count as equal.
            if (sra != null)
                isEqual = sra.Principal.Identity == Principal.Identity
                    && sra.RoleName == RoleName
                    && sra.Scope == Scope
                    && sra.CheckMode == CheckMode
                    && sra.IsOnlyForOwner == IsOnlyForOwner;
            return isEqual;
        }

        public override int GetHashCode()
        {
            // Built only from the fields that Equals compares, so equal assignments hash alike.
            int hashCode = IsOnlyForOwner.GetHashCode();
            // Null parts are skipped rather than hashed, leaving the running value unchanged. With
            // no principal, role name, scope or mode, the hash is just that of IsOnlyForOwner.
            object identity = Principal != null ? (object)Principal.Identity : null;
            if (identity != null)
                hashCode ^= identity.GetHashCode();
            if (RoleName != null)
                hashCode ^= RoleName.GetHashCode();
            if (Scope != null)
                hashCode ^= Scope.GetHashCode();
            if (CheckMode != null)
                hashCode ^= CheckMode.GetHashCode();

            return hashCode;
        }

        /// <summary>
        /// object.Equals returns true for two nulls and false when only one side is null, and
        /// otherwise calls the overridden Equals.
        /// </summary>
        public static bool operator ==(SecurityRoleAssignment x, SecurityRoleAssignment y)
        {
            return object.Equals(x, y);
        }

        public static bool operator !=(SecurityRoleAssignment x, SecurityRoleAssignment y)
        {
            return !object.Equals(x, y);
        }

        public virtual object Clone()
        {
            var sra = CreateInstance();
            // The principal is rebuilt through Principal.CreateInstance from the identity, and the
            // scope is cloned, so the copy does not share the scope object with the original.
            sra.Principal = Principal.CreateInstance(Principal.Identity);
            sra.RoleName = RoleName;

            if (Scope != null)
                sra.Scope = Scope.Clone() as SecurityScope;
            sra.CheckMode = CheckMode;
            sra.IsOnlyForOwner = IsOnlyForOwner;
            return sra;
        }
    }
}
