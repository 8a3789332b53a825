/*
 * Static facade that forwards every call to the DateTimeConverter held in Implementation, so
 * replacing that one instance changes conversion and parsing for all callers; ToLocalTime and
 * ToUniversalTime are also usable as extension methods on DateTime.
 */
namespace Mediachase.Commerce.DateTimeConverters;

using System;

internal static class DateTimeHandling
{
    /// <summary>
    /// Starts as a plain DateTimeConverter; a subclass overriding its virtual methods can be
    /// assigned here, and the static state is shared by every caller in the process.
    /// </summary>
    public static DateTimeConverter Implementation { get; set; } = new DateTimeConverter();

    public static DateTime? ConvertDatabaseValue(object value)
    {
        return Implementation.ConvertDatabaseValue(value);
    }

    public static DateTime ToLocalTime(this DateTime value, bool convertUnspecified)
    {
        return Implementation.ToLocalTime(value, convertUnspecified);
    }

    public static DateTime ToUniversalTime(this DateTime value, bool convertUnspecified)
    {
        return Implementation.ToUniversalTime(value, convertUnspecified);
    }

    public static DateTime ParseToUtc(string stringValue)
    {
        return Implementation.ParseToUtc(stringValue);
    }

    public static DateTime ParseToUtc(string stringValue, IFormatProvider provider)
    {
        return Implementation.ParseToUtc(stringValue, provider);
    }

    /// <summary>
    /// The converter also marks a failed parse's DateTime.MinValue result as UTC, so result is
    /// never Unspecified even when this returns false.
    /// </summary>
    public static bool TryParseToUtc(string stringValue, out DateTime result)
    {
        return Implementation.TryParseToUtc(stringValue, out result);
    }
}
