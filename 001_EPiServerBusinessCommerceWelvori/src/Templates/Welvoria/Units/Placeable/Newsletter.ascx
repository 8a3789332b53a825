<%@ Control Language="C#" AutoEventWireup="false" CodeBehind="Newsletter.ascx.cs" Inherits="EPiServer.Business.Commerce.Welvoria.Templates.Welvoria.Units.Placeable.Newsletter" %>
<%-- The sign-up form that jquery.newsletter.js posts; a message is shown for each answer of the service. --%>
<div class="enoNewsletter" data-service="<%= ServicePath %>" data-captcha="<%= BasePath %>"><%= NewsLetterContent %>
    <input type="text" class="enoNewsletterEmail" placeholder="<%: Translate("/Welvoria/Newsletter/Email") %>" />
    <img class="enoNewsletterCaptcha" alt="" />
    <input type="text" class="enoNewsletterSecureText" placeholder="<%: Translate("/Welvoria/Newsletter/SecureText") %>" />
    <input type="button" class="enoNewsletterSignUp" value="<%: Translate("/Welvoria/Newsletter/SignUp") %>" />
    <% foreach (var key in new[] { "Registered", "NewsletterInvalidEmail", "NewsletterInvalidSecureCode", "NewsletterOtherCase" }) { %>
    <span class="enoNewsletterMessage" data-key="<%= key %>" style="display: none"><%: Translate("/Welvoria/Newsletter/" + key) %></span>
    <% } %>
</div>
