<%@ Control Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.UI.Edit.Plugin.TagCloudActionWindow" %>
<%@ Register TagPrefix="EPiServerUI" Namespace="EPiServer.UI.WebControls" Assembly="EPiServer" %>
<script type="text/javascript">
    // Searches as the user types: the search box's phrase goes to the list's own search button.
    function AsyncSearch() {
        document.getElementById('<%= text.ClientID %>').value = document.getElementById('<%= searchBox.ClientID %>').value;
        document.getElementById('<%= button.ClientID %>').click();
    }
</script>
<div>
    <asp:TextBox ID="searchBox" runat="server" OnTextChanged="searchBox_TextChanged" />
    <EPiServerUI:ToolButton ID="SearchButton" runat="server" Text="Search" />
</div>
<asp:UpdateProgress ID="UpdateProgress1" runat="server" AssociatedUpdatePanelID="UpdatePanel1">
    <ProgressTemplate>Loading...</ProgressTemplate>
</asp:UpdateProgress>
<asp:UpdatePanel ID="UpdatePanel1" runat="server">
    <ContentTemplate>
        <div style="display: none">
            <asp:TextBox ID="text" runat="server" />
            <asp:Button ID="button" runat="server" OnClick="button_Click" CausesValidation="false" />
        </div>
        <div id="ErrorSummary" runat="server" />
        <asp:ValidationSummary ID="ValidationSummary" runat="server" />
        <asp:GridView ID="tagCloudDataGridView" runat="server" AutoGenerateColumns="false" AllowPaging="true" AllowSorting="true" PageSize="20"
            OnRowCreated="tagCloudDataGridView_RowCreated" OnRowCommand="tagCloudDataGridView_RowCommand"
            OnRowEditing="tagCloudDataGridView_RowEditing" OnRowCancelingEdit="tagCloudDataGridView_RowCancelingEdit"
            OnRowUpdating="tagCloudDataGridView_RowUpdating" OnRowDeleting="tagCloudDataGridView_RowDeleting"
            OnPageIndexChanging="tagCloudDataGridView_PageIndexChanging" OnSorting="tagCloudDataGridView_Sorting">
            <Columns>
                <asp:TemplateField HeaderText="Tag" SortExpression="Name">
                    <ItemTemplate><%# Eval("Name") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="tagNameTextBox" runat="server" Text='<%# Eval("Name") %>' />
                        <asp:CustomValidator runat="server" ControlToValidate="tagNameTextBox" OnServerValidate="UniqueTagNameValidator_Validate" Text="*" ErrorMessage="Another tag has this name." />
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField HeaderText="Count" SortExpression="TagItemsCount">
                    <ItemTemplate><%# Eval("TagItemsCount") %></ItemTemplate>
                    <EditItemTemplate>
                        <asp:TextBox ID="hitCountTextBox" runat="server" Text='<%# Eval("TagItemsCount") %>' />
                    </EditItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:ImageButton ID="editImageButton" runat="server" CommandName="Edit" CommandArgument='<%# Eval("Id") %>' ImageUrl="<%# EditImageThemeUrl %>" AlternateText="Edit" CausesValidation="false" />
                        <asp:ImageButton ID="deleteImageButton" runat="server" CommandName="Delete" CommandArgument='<%# Eval("Id") %>' ImageUrl="<%# DeleteImageThemeUrl %>" AlternateText="Delete" CausesValidation="false" />
                    </ItemTemplate>
                    <EditItemTemplate>
                        <asp:ImageButton ID="saveImageButton" runat="server" CommandName="Update" CommandArgument='<%# Eval("Id") %>' ImageUrl="<%# SaveImageThemeUrl %>" AlternateText="Save" />
                        <asp:ImageButton ID="cancelImageButton" runat="server" CommandName="Cancel" ImageUrl="<%# CancelImageThemeUrl %>" AlternateText="Cancel" CausesValidation="false" />
                        <asp:ImageButton ID="deleteImageButton" runat="server" Visible="false" />
                    </EditItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <span id="warningMessageSpan" runat="server">
            <asp:ImageButton ID="warningImageButton" runat="server" ImageUrl="<%# WarningImageThemeUrl %>" AlternateText="" Enabled="false" />
            <asp:Literal ID="warningMessageLiteral" runat="server" Text="No tags found." />
        </span>
    </ContentTemplate>
</asp:UpdatePanel>
