/*
 * Enumerates create, update and delete change kinds; marked obsolete.
 */
using System;

namespace Mediachase.Commerce.Core.Common
{
    [Obsolete("This class is no longer used. Will remain at least until August 2020.")]
    public enum eCUD_ChangeState { Create = 0, Update = 1, Delete = 2 }
}
