/*
 * Fill flags are powers of two so they combine, and NotUse means none set.
 */
using System;

namespace Mediachase.MetaDataPlus.Import
{
    [Flags]
    public enum FillType
    {
        NotUse = 0,
        CopyValue = 1,
        Custom = 2,
        Default = 4
    }
}
