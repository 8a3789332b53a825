/*
 * Runs a catalog license test only when enabled at construction; a disabled validator returns at
 * once and never builds the license check.
 */
using System;
using EPiServer.Licensing;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Catalog
{
    /// <summary>
    /// The license validator
    /// </summary>
    internal class LicenseValidator
    {
        private readonly bool _isEnabled;
        private readonly Lazy<LicenseCheck> _licenseChecker;

        public LicenseValidator(bool enabled)
        {
            _isEnabled = enabled;
            // Lazy defers creating the check until CheckLicense first needs it, then reuses that
            // one instance on every later call.
            _licenseChecker = new Lazy<LicenseCheck>(() => LicenseCheck.CreateLicenseCheck<CatalogContext>());
        }

        /// <summary>
        /// Checks the license.
        /// </summary>
        public void CheckLicense()
        {
            if (!_isEnabled) return;
            _licenseChecker.Value.Test();
        }
    }
}
