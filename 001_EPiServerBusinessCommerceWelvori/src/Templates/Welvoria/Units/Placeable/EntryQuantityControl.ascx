<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="EntryQuantityControl.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.EntryQuantityControl" %>
<asp:TextBox ID="QuantityText" runat="server" CssClass="enoQuantity" />
