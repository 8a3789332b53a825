<%@ Page Language="C#" AutoEventWireup="false" Inherits="EPiServer.Business.Commerce.UI.Edit.ProductPicker.ProductLink.ProductLinkProperties" %>
<%@ Register TagPrefix="EPiServerUI" Namespace="EPiServer.UI.WebControls" Assembly="EPiServer" %>
<%@ Register TagPrefix="commerce" TagName="SelectProduct" Src="~/Edit/ProductPicker/SelectProductControl.ascx" %>
<asp:Content ContentPlaceHolderID="MainRegion" runat="server">
    <script type="text/javascript">
        // The product of the link being edited is not found: the editor is told so.
        var errorMessage = '<%= ErrorMessage %>';
        if (errorMessage != '') {
            alert(errorMessage);
        }
        // Closing the dialog without OK leaves the link as it was.
        function Initialize(e) {
        }
    </script>
    <EPiServerUI:TabStrip ID="actionTab" runat="server" />
    <EPiServerUI:Tab ID="WebPageTab" runat="server" />
    <asp:Panel ID="tabView" runat="server">
        <asp:Panel ID="WebPagePanel" runat="server">
            <div>Product <commerce:SelectProduct ID="selectProductControl" runat="server" /></div>
            <div><asp:Label runat="server" AssociatedControlID="linklanguages" Text="Language" /> <asp:DropDownList ID="linklanguages" runat="server" /></div>
            <div><asp:Label runat="server" AssociatedControlID="linkframe" Text="Open in" /> <asp:DropDownList ID="linkframe" runat="server" /></div>
        </asp:Panel>
    </asp:Panel>
    <EPiServerUI:ToolButton ID="OkButton" runat="server" Text="OK" />
    <EPiServerUI:ToolButton ID="DeleteButton" runat="server" Text="Delete link" UseSubmitBehavior="false" OnClientClick="window.returnValue = null; window.close(); return false;" />
</asp:Content>
