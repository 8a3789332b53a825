/*
 * Draws a random code of eight characters onto a 122×20 hatched bitmap and sends it as a GIF. It
 * stores the code in the session under "captcha", where RegisterMailController reads it.
 * Characters are chosen with a cryptographic generator through rejection sampling so each is
 * equally likely. Font and position jitter use System.Random, because they only vary how the code
 * looks.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.UI.HtmlControls;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages
{
    public partial class Captcha : System.Web.UI.Page
    {
        /// <summary>
        /// An alphabet of 60 characters.
        /// </summary>
        private const string CAPTCHA_STRING = "0123456789abcdefghijklmnopqrstuvxyzABCDEFGHIJKLMNOPQRSTUVXYZ";

        protected HtmlForm form1;

        protected void Page_Load (object sender, EventArgs e)
        {
            string[] _captchaFonts = new string[] {"Arial", "Verdana", "Times New Roman"};

            using (Bitmap bmp = new Bitmap(122, 20))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    HatchBrush _hatchBrush = new HatchBrush(HatchStyle.DottedDiamond, Color.White,
                        Color.Silver);
                    // The Graphics clip on a new bitmap covers the whole image, so the hatch fills
                    // the background.
                    g.FillRegion(_hatchBrush, g.Clip);

                    StringBuilder _captchaBuilder = new StringBuilder();
                    Random _rand = new Random();
                    float _start = 0;

                    using (RandomNumberGenerator _rng = new RNGCryptoServiceProvider())
                    for (int i = 0; i < 8; i++)
                    {
                        string t = CAPTCHA_STRING[GetRandomIndex(_rng, CAPTCHA_STRING.Length)].ToString();
                        _captchaBuilder.Append(t);

                        Font font = new Font(_captchaFonts[_rand.Next(_captchaFonts.Length)], 10,
                            FontStyle.Bold | FontStyle.Italic);

                        SizeF width = g.MeasureString(t, font);

                        // Integer division gives a horizontal jitter of 0–4 pixels from
                        // _rand.Next(0, 50) / 10. The vertical offset is 0–3 pixels.
                        g.DrawString(t, font, Brushes.Chocolate, _start + _rand.Next(0, 50) / 10, _rand.Next(0, 4));
                        // The next character starts after the measured width of this one, so
                        // characters do not overlap apart from the jitter.
                        _start += width.Width;

                        font.Dispose();
                    }

                    // Each load replaces the previous code, so only the most recently shown image
                    // is valid. The check compares without regard to case, so 'a' and 'A' both
                    // pass.
                    Session["captcha"] = _captchaBuilder.ToString();
                    Response.ContentType = "image/GIF";
                    bmp.Save(Response.OutputStream, ImageFormat.Gif);
                }
            }
        }

        private static int GetRandomIndex (RandomNumberGenerator rng, int length)
        {
            byte[] buffer = new byte[1];
            // Rejection sampling: for the 60-character alphabet, limit = 256 − 16 = 240. Bytes
            // 240–255 are drawn again, so each index has exactly four byte values.
            int limit = 256 - (256 % length);
            do
            {
                rng.GetBytes(buffer);
            } while (buffer[0] >= limit);
            return buffer[0] % length;
        }
    }
}
