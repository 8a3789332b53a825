/*
 * Enumerates role inheritance modes for security checks, numbered from one.
 */
namespace Mediachase.Commerce.Security
{
    public enum SecurityCheckMode
    {
        DoNotAllowInheritRole = 1,

        AllowInheritRole = 2,

        UnsetRole = 3
    }
}
