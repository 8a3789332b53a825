<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MySettings.ProfileDetails" %>
<div class="enoProfileDetails">
    <label><input type="checkbox" id="ReceiveNewsletterOption" runat="server" /> Newsletter</label>
    <label><input type="checkbox" id="ReceiveOffersOption" runat="server" /> Offers from third parties</label>
</div>
