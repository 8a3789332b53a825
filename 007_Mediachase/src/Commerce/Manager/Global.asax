<%@ Application Language="C#" Inherits="Mediachase.Commerce.Manager.Global" %>
