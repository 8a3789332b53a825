<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="Newsletter.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.Newsletter" %>
<div class="enoNewsletter" data-service="<%= ServicePath %>" data-captcha="<%= BasePath %>"><%= NewsLetterContent %></div>
