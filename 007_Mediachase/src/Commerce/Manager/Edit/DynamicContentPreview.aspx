<%@ Page Language="C#" Inherits="EPiServer.Business.Commerce.UI.Edit.DynamicContentPreview" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>Dynamic content preview</title></head>
<body>
    <form id="Form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
    </form>
</body>
</html>
