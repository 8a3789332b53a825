using System;
using System.Collections.Specialized;
using Mediachase.BusinessFoundation;
using Xunit;

namespace Commerce.Tests.Part008
{
    public class PathTemplateResolverTests : IDisposable
    {
        public PathTemplateResolverTests()
        {
            var resolver = new PathTemplateResolver();
            resolver.AddSource("DateTime", new DateTimePathTemplateSource());
            var query = new NameValueCollection();
            query["id"] = "42";
            resolver.AddSource("QueryString", new PathTemplateSource(query));
            PathTemplateResolver.Current = resolver;
        }

        public void Dispose()
        {
            PathTemplateResolver.Current = null;
        }

        [Fact]
        public void ResolveAllReplacesEveryKnownTemplate()
        {
            string url = PathTemplateResolver.ResolveAll("~/Edit.aspx?id={QueryString:id}&from={DateTime:TodayStart}");

            Assert.Equal("~/Edit.aspx?id=42&from=" + DateTime.Today, url);
        }

        [Fact]
        public void ResolveReadsASingleTemplateWithFormat()
        {
            Assert.Equal(DateTime.Today.AddDays(-1), PathTemplateResolver.Resolve("{DateTime:Yesterday}"));
            Assert.Equal(DateTime.Today.AddDays(1).ToString("yyyy-MM-dd"), PathTemplateResolver.Resolve("DateTime", "TodayEnd", "{0:yyyy-MM-dd}"));
        }

        [Fact]
        public void DateTimeRangesStartOnMondayAndFirstDays()
        {
            var source = new DateTimePathTemplateSource();

            Assert.Equal(DayOfWeek.Monday, ((DateTime)source.GetValue("ThisWeekStart")).DayOfWeek);
            Assert.Equal(1, ((DateTime)source.GetValue("ThisMonthStart")).Day);
            Assert.Equal(1, ((DateTime)source.GetValue("LastYearStart")).DayOfYear);
            Assert.Equal(DateTime.Today.Year - 1, ((DateTime)source.GetValue("LastYearStart")).Year);
        }

        [Fact]
        public void UnknownSourceOrKeyOrFormatThrows()
        {
            Assert.Throws<ArgumentException>(() => PathTemplateResolver.ResolveAll("{Nobody:id}"));
            Assert.Throws<NotSupportedException>(() => PathTemplateResolver.Resolve("{DateTime:Tomorrow}"));
            Assert.Throws<ArgumentException>(() => PathTemplateResolver.Resolve("DateTime:Today"));
        }
    }
}
