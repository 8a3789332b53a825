<%@ Page Language="C#" %>
<%-- Stands in for the CMS host's log-in page, which the host's application files hold and the tree does not: ASP.NET's
     log-in control checks the member against the membership provider of web.config and goes back to the ReturnUrl. --%>
<!DOCTYPE html>
<html>
<head><title>Log in</title></head>
<body>
    <form runat="server">
        <asp:Login ID="LoginControl" runat="server" />
    </form>
</body>
</html>
