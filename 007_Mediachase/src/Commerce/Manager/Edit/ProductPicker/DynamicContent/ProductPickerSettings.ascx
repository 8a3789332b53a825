<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.UI.Edit.ProductPicker.DynamicContent.ProductPickerSettings" %>
<%@ Register TagPrefix="commerce" TagName="SelectProduct" Src="~/Edit/ProductPicker/SelectProductControl.ascx" %>
<script type="text/javascript">
    function ProductPickerSettingsValidate(source, args) {
        args.IsValid = document.getElementById('<%= productpicker.ValueControl.ClientID %>').value != '';
    }
</script>
<div>
    <asp:Label ID="Label1" runat="server" Text="Product" />
    <commerce:SelectProduct ID="productpicker" runat="server" />
    <asp:CustomValidator ID="CustomValidator1" runat="server" ClientValidationFunction="ProductPickerSettingsValidate" Text="Choose a product." />
</div>
<div>
    <asp:Label ID="Label2" runat="server" Text="Display template" AssociatedControlID="dropDownDisplayPath" />
    <asp:DropDownList ID="dropDownDisplayPath" runat="server" />
</div>
