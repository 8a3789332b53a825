/*
 * Deletes the single entity named by the ObjectId and ClassName context values, after checking the
 * current principal against the delete permission configured for that class. A failed delete
 * leaves the user on the page with a resource message, and a successful one redirects to that
 * class's entity list.
 */
using System;
using System.Web.UI;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Security;
using Mediachase.Ibn.Web.UI.MetaUIEntity;
using Mediachase.Web.Console.Config;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers
{
    /// <summary>
    /// Delete entity handler
    /// </summary>
    public class DeleteEntityHandler : ICommand
    {
        #region ICommand Members

        /// <summary>
        /// Метод вызывается при выполнении обработчика
        /// </summary>
        /// <param name="Sender">ссылка на страницу</param>
        /// <param name="Element">параметры</param>
        public void Invoke(Object Sender, Object Element)
        {
            object entityIdObj = CHelper.GetFromContext("ObjectId");
            object entityClassNameObj = CHelper.GetFromContext("ClassName");

            // Both context values must be present. If either is missing, the handler does nothing:
            // no message and no redirect.
            if (entityIdObj != null && entityClassNameObj != null)
            {
                // These are direct casts, so the context must hold a PrimaryKeyId and a string;
                // any other stored type throws InvalidCastException here.
                PrimaryKeyId entityId = (PrimaryKeyId)entityIdObj;
                string entityClassName = (string)entityClassNameObj;

                // get delete permission name
                string deletePermissionName = BafModuleConfig.GetDeletePermissionName(entityClassName);
                PrincipalInfo.Current.ValidatePermission(deletePermissionName);

                // Any exception from the delete is caught and counted rather than rethrown, so the
                // user sees the failure only as the message below.
                int ErrorCount = 0;
                try
                {
                    BusinessManager.Delete(entityClassName, entityId);
                }
                catch (System.Exception)
                {
                    ErrorCount++;
                }
                
                if (ErrorCount > 0)
                {
                    ((CommandManager)Sender).InfoMessage = CHelper.GetResFileString("{Common:ActionWasNotProcessed}");
                    return;
                }

                // Go back to the entity list without the query-string args used to open an entity for editing.
                ((Control)Sender).Page.Response.Redirect(CHelper.GetLinkEntityList(entityClassName));
            }
        }

        #endregion
    }
}
