<%@ WebService Language="C#" Class="Mediachase.Commerce.Catalog.WebServices.CatalogWebService" %>
