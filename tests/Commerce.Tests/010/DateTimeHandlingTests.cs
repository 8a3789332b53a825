using System;
using System.Globalization;
using Mediachase.Commerce.DateTimeConverters;
using Xunit;

namespace Commerce.Tests.Part010
{
    public class DateTimeHandlingTests
    {
        [Fact]
        public void ReadsDatabaseValuesAsUtc()
        {
            var stored = new DateTime(2024, 5, 1, 12, 30, 0, DateTimeKind.Unspecified);

            var read = DateTimeHandling.ConvertDatabaseValue(stored).Value;

            Assert.Equal(DateTimeKind.Utc, read.Kind);
            Assert.Equal(stored.Ticks, read.Ticks);
            Assert.Null(DateTimeHandling.ConvertDatabaseValue(DBNull.Value));
        }

        [Fact]
        public void ParsesTextWithoutOffsetAsUtcAndShiftsTextWithOne()
        {
            var plain = DateTimeHandling.ParseToUtc("2024-05-01 12:30:00", CultureInfo.InvariantCulture);
            var offset = DateTimeHandling.ParseToUtc("2024-05-01T12:30:00+02:00", CultureInfo.InvariantCulture);

            Assert.Equal(new DateTime(2024, 5, 1, 12, 30, 0, DateTimeKind.Utc), plain);
            Assert.Equal(DateTimeKind.Utc, plain.Kind);
            Assert.Equal(new DateTime(2024, 5, 1, 10, 30, 0, DateTimeKind.Utc), offset);
            Assert.False(DateTimeHandling.TryParseToUtc("not a date", out _));
        }

        [Fact]
        public void RelabelsUnspecifiedTimesUnlessAskedToConvertThem()
        {
            var unspecified = new DateTime(2001, 1, 1, 0, 0, 0, DateTimeKind.Unspecified);

            var utc = unspecified.ToUniversalTime(false);
            var local = unspecified.ToLocalTime(false);

            Assert.Equal(DateTimeKind.Utc, utc.Kind);
            Assert.Equal(unspecified.Ticks, utc.Ticks);
            Assert.Equal(DateTimeKind.Local, local.Kind);
            Assert.Equal(unspecified.Ticks, local.Ticks);
        }
    }
}
