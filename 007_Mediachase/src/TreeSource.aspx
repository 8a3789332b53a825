<%@ Page Language="C#" AutoEventWireup="true" Inherits="Apps_Markets_Tree_TreeSource" %>
<html>
<head id="Head1" runat="server"><title>Tree</title></head>
<body></body>
</html>
