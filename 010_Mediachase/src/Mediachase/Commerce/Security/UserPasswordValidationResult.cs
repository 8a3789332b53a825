/*
 * Codes a password check result: zero accepts the password, other values name a length,
 * symbol-count or regular-expression rule.
 */
namespace Mediachase.Commerce.Security
{
    public enum UserPasswordValidationResult
    {
        PasswordOk = 0,

        MinRequiredPasswordLength = 1,

        MinRequiredNonAlphanumericCharacters = 2,

        PasswordStrengthRegularExpression = 3
    }
}
