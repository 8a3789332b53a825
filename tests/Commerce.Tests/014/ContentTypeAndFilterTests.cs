using Mediachase.FileUploader;
using Xunit;

namespace Commerce.Tests.Part014
{
    public class ContentTypeAndFilterTests
    {
        [Fact]
        public void ResolvesRegisteredExtensionsIgnoringCaseAndDot()
        {
            Assert.Equal("image/jpeg", ContentType.Resolve(".JPG"));
            Assert.Equal("text/html", ContentType.ResolveByPath(@"c:\site\index.htm"));
        }

        [Fact]
        public void UnknownExtensionAsksTheResolveEventThenFallsBackToDefault()
        {
            Assert.Equal(ContentType.Default, ContentType.Resolve(".unknownext"));

            ContentTypeResolveEventHandler handler = (s, e) => { if (e.Extension == "unknownext") e.Name = "application/x-custom"; };
            ContentType.ContentTypeResolve += handler;
            try
            {
                Assert.Equal("application/x-custom", ContentType.Resolve(".unknownext"));
            }
            finally
            {
                ContentType.ContentTypeResolve -= handler;
            }
        }

        [Theory]
        [InlineData("/upload/page.aspx", "/upload/*", true)]
        [InlineData("/upload/page.aspx", "*.aspx", true)]
        [InlineData("/upload/page.aspx", "/upload/pag?.aspx", true)]
        [InlineData("/upload/page.aspx", "/admin/*", false)]
        [InlineData("/upload/page.aspx", "*.ashx", false)]
        public void PatternMatchHandlesStarAndQuestionMark(string path, string mask, bool expected)
        {
            Assert.Equal(expected, FileUploaderContext.PatternMatch(path, mask));
        }

        [Fact]
        public void WithoutConfiguredFiltersEveryUrlIsAllowed()
        {
            Assert.True(FileUploaderContext.CheckUrlIsAllowed("/any/page.aspx"));
        }
    }
}
