using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Web;
using System.Web.Hosting;
using System.Web.SessionState;
using EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages;
using Xunit;

namespace Commerce.Tests.Part001
{
    /// <summary>
    /// The captcha page's image (System.Drawing, on Debian's libgdiplus under Mono) for the text it keeps in the
    /// session, which the newsletter sign-up compares.
    /// </summary>
    [Collection("ServiceLocator")]
    public class CaptchaTests
    {
        /// <summary>The web server's side of the request: what the page writes to the response.</summary>
        private sealed class Request : SimpleWorkerRequest
        {
            public readonly MemoryStream Body = new MemoryStream();
            public Request() : base("Templates/Welvoria/Pages/Captcha.aspx", "", new StringWriter()) { }
            public override void SendResponseFromMemory(byte[] data, int length) => Body.Write(data, 0, length);
        }

        private static string Draw(out Bitmap image)
        {
            var request = new Request();
            HttpContext.Current = new HttpContext(request);
            SessionStateUtility.AddHttpSessionStateToContext(HttpContext.Current,
                new HttpSessionStateContainer("captcha", new SessionStateItemCollection(), new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            new Captcha().ProcessRequest(HttpContext.Current);
            Assert.Equal("image/GIF", HttpContext.Current.Response.ContentType);
            HttpContext.Current.Response.Flush();
            image = new Bitmap(new MemoryStream(request.Body.ToArray()));
            return (string)HttpContext.Current.Session["captcha"];
        }

        [Fact]
        public void DrawsAGifOfEightCharactersAndKeepsThemInTheSession()
        {
            Part012.WebsiteTests.SetApplicationPaths();
            try
            {
                string text = Draw(out Bitmap image);
                using (image)
                {
                    // Letters and digits but the w, which reads like vv.
                    Assert.Matches("^[0-9a-vx-zA-VX-Z]{8}$", text);
                    Assert.Equal(ImageFormat.Gif, image.RawFormat);
                    Assert.Equal(new Size(122, 20), image.Size);
                    // The characters are drawn in brown on the white and silver background.
                    bool drawn = false;
                    for (int x = 0; x < image.Width && !drawn; x++)
                        for (int y = 0; y < image.Height && !drawn; y++)
                        {
                            Color pixel = image.GetPixel(x, y);
                            drawn = pixel.R - pixel.B > 60;
                        }
                    Assert.True(drawn);
                }
                // Each image has a text of its own.
                Assert.NotEqual(text, Draw(out image));
                image.Dispose();
            }
            finally
            {
                HttpContext.Current = null;
            }
        }
    }
}
