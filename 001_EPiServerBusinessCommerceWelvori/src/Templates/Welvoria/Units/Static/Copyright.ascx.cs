namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Static
{
    public class Copyright : ControlBase
    {
        private const string CopyrightProperty = "CopyRight";

        protected FooterLogo footerLogo;

        protected string CopyrightText
        {
            get
            {
                string copyrightText = CurrentPage[CopyrightProperty] as string;
                // A null, empty or non-string value on the current page leads to the start page
                // lookup; if the start page is missing or also lacks text, an empty string is
                // returned, never null.
                if (string.IsNullOrEmpty(copyrightText))
                {
                    var startPageData = GetPage(EPiServer.Core.PageReference.StartPage);
                    if (startPageData != null)
                    {
                        copyrightText = startPageData[CopyrightProperty] as string;
                    }
                }

                if (!string.IsNullOrEmpty(copyrightText))
                {
                    return copyrightText;
                }

                return string.Empty;
            }
        }
    }
}
