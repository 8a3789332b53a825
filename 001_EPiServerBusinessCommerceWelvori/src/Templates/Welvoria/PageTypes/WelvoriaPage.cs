using EPiServer.Core;
using EPiServer.DataAbstraction;
using EPiServer.DataAnnotations;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.PageTypes
{
    /// <summary>
    /// Common abstract base for the Welvoria content page types.
    /// </summary>
    public abstract class WelvoriaPage : PageData
    {

    }
}
