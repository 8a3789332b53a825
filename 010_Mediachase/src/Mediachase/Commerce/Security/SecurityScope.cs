/*
 * Names the scope a role assignment applies to by a single string. Equality, hashing and cloning
 * are all based on that string alone.
 */
using System;

namespace Mediachase.Commerce.Security
{
    public class SecurityScope : ICloneable
    {
        public string ScopeIdentity { get; set; }

        // constructor with values
        public SecurityScope(string scopeIdentity)
        {
            ScopeIdentity = scopeIdentity;
        }

        #region Object Override Functions
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (obj == this)
                return true;

            bool isEqual = false;
            SecurityScope ss = obj as SecurityScope;
            if (ss != null)
                isEqual = ss.ScopeIdentity == ScopeIdentity;
            return isEqual;
        }

        public override int GetHashCode()
        {
            // Derived only from ScopeIdentity, so equal scopes from separate instances
            // hash alike.
            int hashCode = 0;
            if (ScopeIdentity != null)
                hashCode ^= ScopeIdentity.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// object.Equals handles two nulls (true) and a single null (false) before deferring to the
        /// overridden Equals.
        /// </summary>
        public static bool operator ==(SecurityScope x, SecurityScope y)
        {
            return object.Equals(x, y);
        }

        public static bool operator !=(SecurityScope x, SecurityScope y)
        {
            return !object.Equals(x, y);
        }
        #endregion

        #region ICloneable implementation
        public virtual object Clone()
        {
            // The string reference is reused, and since strings are immutable, the clone is still
            // independent.
            return new SecurityScope(this.ScopeIdentity);
        }
        #endregion
    }
}
