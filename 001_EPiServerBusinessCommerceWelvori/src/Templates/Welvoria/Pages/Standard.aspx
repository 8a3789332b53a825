<%@ Page Language="C#" AutoEventWireup="true" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Pages.Standard" %>
<!DOCTYPE html>
<html>
<head><title><%: Heading %></title></head>
<body>
    <h1><%: Heading %></h1>
    <div><%= CurrentPage["MainBody"] %></div>
</body>
</html>
