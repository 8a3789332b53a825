<%@ WebService Language="C#" Class="Mediachase.BusinessFoundation.Data.WebServices.MetaModelService" %>
