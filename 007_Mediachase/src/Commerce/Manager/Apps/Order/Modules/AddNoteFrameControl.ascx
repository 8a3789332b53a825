<%@ Control Language="C#" AutoEventWireup="true" Inherits="Mediachase.Commerce.Manager.Apps.Order.Modules.AddNoteFrameControl" %>
<asp:Literal ID="Literal1" runat="server" />
<asp:TextBox ID="txtNote" runat="server" />
