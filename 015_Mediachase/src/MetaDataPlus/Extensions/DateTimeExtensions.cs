using System;
using System.Data.SqlTypes;

namespace Mediachase.MetaDataPlus.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Truncates date value to SQL DateTime range if it overflows, otherwise returns original value.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns>DateTime.</returns>
        public static DateTime TruncateToSqlDateTimeRange(this DateTime dateTime)
        {
            // DateTime.MinValue (year 1), for example, comes back as SqlDateTime.MinValue, which a
            // SQL datetime column can store.
            if (dateTime < SqlDateTime.MinValue.Value)
            {
                return SqlDateTime.MinValue.Value;
            }
            if (dateTime > SqlDateTime.MaxValue.Value)
            {
                return SqlDateTime.MaxValue.Value;
            }

            return dateTime;
        }
    }
}
