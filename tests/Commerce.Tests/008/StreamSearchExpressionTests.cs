using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mediachase.BusinessFoundation.Blob;
using Xunit;

namespace Commerce.Tests.Part008
{
    public class StreamSearchExpressionTests
    {
        private static Stream Text(string s)
        {
            return new MemoryStream(Encoding.ASCII.GetBytes(s));
        }

        [Fact]
        public void FindsAPatternInALaterBufferAndGivesItsOneBasedPosition()
        {
            var search = new StreamSearchExpression(Text("aaaaaaaa<script>"), new[] { "nomatch", "<script>" }, Encoding.ASCII, 8);

            Assert.True(search.Check(out string pattern, out long position));
            Assert.Equal("<script>", pattern);
            Assert.Equal(9, position);
        }

        [Fact]
        public void FindsAPatternThatStraddlesTwoBuffers()
        {
            var search = new StreamSearchExpression(Text("aaaaaa<script>"), new[] { "<script>" }, Encoding.ASCII, 8);

            Assert.True(search.Check(out string pattern, out long position));
            Assert.Equal(7, position);
        }

        [Fact]
        public void RegexCheckReportsThePatternThatMatched()
        {
            var search = new StreamSearchExpression(Text("header\r\nX-Virus: EICAR"), new[] { @"x-virus:\s*\w+" }, Encoding.ASCII, 64);

            Assert.True(search.Check(out string pattern, out long position, RegexOptions.IgnoreCase));
            Assert.Equal(@"x-virus:\s*\w+", pattern);
            Assert.Equal(9, position);
        }

        [Fact]
        public void NoMatchGivesFalseAndMinusOne()
        {
            var search = new StreamSearchExpression(Text("plain text"), new[] { "<script>" }, Encoding.ASCII, 4);

            Assert.False(search.Check(out string pattern, out long position));
            Assert.Equal("", pattern);
            Assert.Equal(-1, position);
        }
    }
}
