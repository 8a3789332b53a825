<%@ Page Language="C#" AutoEventWireup="false" Inherits="EPiServer.Business.Commerce.UI.Edit.CatalogNodeBrowser.CatalogNodeBrowser" %>
<%@ Register TagPrefix="EPiServerUI" Namespace="EPiServer.UI.WebControls" Assembly="EPiServer" %>
<asp:Content ContentPlaceHolderID="MainRegion" runat="server">
    <script type="text/javascript">
        // Gives the opener the chosen node's name and code (empty ones for none) and closes the dialog.
        function CloseNodeBrowser(choose) {
            window.returnValue = {
                name: choose ? document.getElementById('<%= nameField.ClientID %>').value : '',
                code: choose ? document.getElementById('<%= codeField.ClientID %>').value : ''
            };
            window.close();
            return false;
        }
    </script>
    <asp:ScriptManager ID="scripManager" runat="server" />
    <div id="errorDiv" runat="server" />
    <asp:UpdateProgress ID="updateProgress" runat="server" AssociatedUpdatePanelID="updatePanel">
        <ProgressTemplate>Loading...</ProgressTemplate>
    </asp:UpdateProgress>
    <asp:UpdatePanel ID="updatePanel" runat="server">
        <ContentTemplate>
            <asp:TreeView ID="catalogTree" runat="server" PopulateNodesFromClient="false" />
            <asp:HiddenField ID="nameField" runat="server" />
            <asp:HiddenField ID="codeField" runat="server" />
        </ContentTemplate>
    </asp:UpdatePanel>
    <EPiServerUI:ToolButton ID="saveChanges" runat="server" Text="OK" UseSubmitBehavior="false" OnClientClick="return CloseNodeBrowser(true);" />
    <EPiServerUI:ToolButton ID="nothingButton" runat="server" Text="No node" UseSubmitBehavior="false" OnClientClick="return CloseNodeBrowser(false);" />
    <EPiServerUI:ToolButton ID="cancelButton" runat="server" Text="Cancel" UseSubmitBehavior="false" OnClientClick="window.close(); return false;" />
</asp:Content>
