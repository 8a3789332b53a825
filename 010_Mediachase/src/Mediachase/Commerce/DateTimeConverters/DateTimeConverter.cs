namespace Mediachase.Commerce.DateTimeConverters;

using System;

internal class DateTimeConverter
{
    /// <summary>
    /// Converts value returned from EPiServer data layer into its nullable <see cref="DateTime"/> value representation.
    /// </summary>
    /// <param name="value">Value returned from EPiServer data layer.</param>
    /// <returns><see cref="DateTime"/> value if value was not null or DbNull, otherwise default value.</returns>
    /// <remarks>
    /// The value will represent UTC date time (regardless of any specified kind).
    /// </remarks>
    public virtual DateTime? ConvertDatabaseValue(object value)
    {
        if (value == null || value == DBNull.Value)
        {
            return null;
        }

        // Only relabels the kind; the clock value is not shifted. A non-DateTime value throws
        // InvalidCastException.
        return DateTime.SpecifyKind((DateTime)value, DateTimeKind.Utc);
    }

    /// <summary>
    /// Converts value specifying UTC date time into local date time.
    /// </summary>
    /// <param name="value">Value specifying UTC date time.</param>
    /// <param name="convertUnspecified">Flag indicating whether to convert a value that has not been specified with UTC.</param>
    /// <returns>Converted value.</returns>
    public virtual DateTime ToLocalTime(DateTime value, bool convertUnspecified)
    {
        // With convertUnspecified set, an Unspecified value is treated as UTC by ToLocalTime and
        // shifted; otherwise only known kinds are converted.
        if (convertUnspecified || value.Kind != DateTimeKind.Unspecified)
        {
            return value.ToLocalTime();
        }

        //// Problem with DateTime.ToLocalTime().
        //// Won't convert DateTimeKind.Local and DateTimeKind.Unspecified to Kind Local.
        //// This is sometimes used to set a specific datetime like 2001-01-01 on customers for instance.
        //// This avoids this issue, and will just write out the same time without a superfluous conversion.
        return new DateTime(value.Ticks, DateTimeKind.Local);
    }

    public virtual DateTime ToUniversalTime(DateTime value, bool convertUnspecified)
    {
        if (convertUnspecified || value.Kind != DateTimeKind.Unspecified)
        {
            // With convertUnspecified set, an Unspecified value is treated as local by
            // ToUniversalTime and shifted.
            return value.ToUniversalTime();
        }

        //// Problem with DateTime.ToUniversalTime().
        //// Won't convert DateTimeKind.Utc and DateTimeKind.Unspecified to Kind Utc.
        //// This is sometimes used to set a specific datetime like 2001-01-01 on customers for instance.
        //// This avoids this issue, and will just write out the same time without a superfluous conversion.
        return new DateTime(value.Ticks, DateTimeKind.Utc);
    }

    public virtual DateTime ParseToUtc(string stringValue)
    {
        return ParsedValueToUtc(DateTime.Parse(stringValue));
    }

    public virtual DateTime ParseToUtc(string stringValue, IFormatProvider provider)
    {
        return ParsedValueToUtc(DateTime.Parse(stringValue, provider));
    }

    public virtual bool TryParseToUtc(string stringValue, out DateTime result)
    {
        // On failure the result is DateTime.MinValue with Unspecified kind, which is then
        // relabelled as UTC; callers must check the return value.
        var success = DateTime.TryParse(stringValue, out result);

        result = ParsedValueToUtc(result);

        return success;
    }

    private DateTime ParsedValueToUtc(DateTime value)
    {
        // Strings without an offset parse as Unspecified and are taken to be UTC already, so the
        // time is not shifted.
        if (value.Kind == DateTimeKind.Unspecified)
        {
            return DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }

        if (value.Kind == DateTimeKind.Local)
        {
            // Strings with an offset or "Z" parse as Local and are converted back to UTC.
            return value.ToUniversalTime();
        }

        return value;
    }
}
