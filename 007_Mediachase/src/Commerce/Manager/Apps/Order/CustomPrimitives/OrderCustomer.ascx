<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.CustomPrimitives.OrderCustomer" %>
<%@ Register TagPrefix="c1" Namespace="Mediachase.Ibn.Web.UI.MetaUIEntity.Modules" Assembly="Mediachase.Commerce.Manager" %>
<asp:Label ID="Label3" runat="server" />
<c1:EntityDropDown ID="CustomerDD" runat="server" />
<asp:Label ID="lblCustomerName" runat="server" />
<asp:Button ID="btnEditProfile" runat="server" Text="Edit profile" />
<asp:Label ID="Label2" runat="server" />
<asp:Label ID="lblEmailAddress" runat="server" />
