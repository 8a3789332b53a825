/*
 * Buy box for bundles. Its behaviour comes from BuyModuleControlBase, and DataBind runs after
 * base.OnLoad so binding expressions see what the base set up during load.
 */
using System;
using Mediachase.Commerce.Catalog;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Website;
using EPiServer.Business.Commerce.Welvoria.Controllers;
using EPiServer.Business.Commerce.Welvoria.Objects;
using EPiServer.Business.Commerce.Welvoria.Extensions;

namespace EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable
{
    public class BundleBuyModule : BuyModuleControlBase
    {
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            DataBind();
        }
    }
}
