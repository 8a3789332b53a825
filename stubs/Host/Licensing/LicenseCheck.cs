// Stands in for the CMS host framework: the licence check of a licensed component.
using System;
using System.ComponentModel;

namespace EPiServer.Licensing
{
    /// <summary>
    /// The host's licence store is not part of this program and no licence can be verified here,
    /// so the check stays in force and fails: <see cref="Test"/> throws for every component.
    /// </summary>
    public class LicenseCheck
    {
        private readonly Type _component;

        private LicenseCheck(Type component)
        {
            _component = component;
        }

        /// <summary>Creates the check for the component <typeparamref name="T"/>.</summary>
        public static LicenseCheck CreateLicenseCheck<T>()
        {
            return new LicenseCheck(typeof(T));
        }

        /// <summary>Throws <see cref="LicenseException"/> unless a valid licence for the component is found.</summary>
        public void Test()
        {
            throw new LicenseException(_component, null, "No valid licence was found for " + _component.FullName + ".");
        }
    }
}
