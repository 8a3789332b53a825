// Stands in for the CMS host framework: a templated list of pages.
using System.Web.UI.WebControls;

namespace EPiServer.Web.WebControls
{
    /// <summary>Repeats its templates for each page of its data source.</summary>
    public class PageList : Repeater
    {
    }
}
