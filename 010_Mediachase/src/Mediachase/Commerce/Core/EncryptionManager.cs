using System.Security.Cryptography;
using EPiServer.ServiceLocation;

namespace Mediachase.Commerce.Core
{
    /// <summary>
    /// Encrypts and decrypts values with the data protection of the machine, so only this machine can read them back.
    /// </summary>
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    public class EncryptionManager
    {
        /// <summary>
        /// Encrypts or decrypts the given bytes.
        /// </summary>
        /// <param name="data">The clear bytes to encrypt, or the encrypted bytes to decrypt.</param>
        /// <param name="encrypt"><c>true</c> to encrypt; <c>false</c> to decrypt.</param>
        /// <returns>A new array with the result.</returns>
        /// <exception cref="CryptographicException">The data cannot be decrypted on this machine.</exception>
        public virtual byte[] EncryptDecrytString(byte[] data, bool encrypt)
        {
            return encrypt
                ? ProtectedData.Protect(data, null, DataProtectionScope.LocalMachine)
                : ProtectedData.Unprotect(data, null, DataProtectionScope.LocalMachine);
        }
    }
}
