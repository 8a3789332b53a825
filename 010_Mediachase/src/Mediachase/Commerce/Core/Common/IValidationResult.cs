/*
 * Declares a settable validity flag paired with an error message; marked obsolete.
 */
using System;

namespace Mediachase.Commerce.Core.Common
{
    [Obsolete("This class is no longer used. Will remain at least until August 2020.")]
    public interface IValidationResult
    {
        bool IsValid { get; set; }
        string ErrorMsg { get; set; }
    }
}
