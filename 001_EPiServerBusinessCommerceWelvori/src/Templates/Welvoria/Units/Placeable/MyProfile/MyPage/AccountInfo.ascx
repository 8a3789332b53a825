<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.MyProfile.MyPage.AccountInfo" %>
<div class="enoAccountInfo">
    <% if (Contact != null) { %><h2><%: Contact.FullName %></h2><p><%: Contact.Email %></p><% } %>
    <a href="<%: EditSettingPageLink %>"><%: Translate("/Welvoria/MyProfile/EditSettings") %></a>
</div>
