namespace Mediachase.Commerce.Security
{
    /// <summary>
    /// A security provider: the permission check and the role management that <see cref="SecurityContext"/> exposes.
    /// </summary>
    public interface ISecurityProvider : ISecurityCheck, IRoleManagement
    {
    }
}
