<%@ Control Language="C#" Inherits="EPiServer.Business.Commerce.UI.Edit.ProductPicker.SelectProductControl" %>
<input type="hidden" id="productCode" runat="server" />
<asp:TextBox ID="productName" runat="server" ReadOnly="true" />
