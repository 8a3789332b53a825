/*
 * Names the owner of a meta attribute; NotSet is zero, the default.
 */
namespace Mediachase.MetaDataPlus.Configurator
{
    public enum MetaAttributeOwnerType
    {
        NotSet,
        MetaClass,
        MetaField
    }
}
