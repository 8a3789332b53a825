/*
 * Kinds of meta class: System is set to zero, so User and Abstract take 1 and 2.
 */
namespace Mediachase.MetaDataPlus.Configurator
{
    public enum MetaClassType
    {
        System = 0,
        User,
        Abstract
    }
}
