using System;
using System.Web;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers
{
    /// <summary>
    /// Update grid handler
    /// </summary>
    public class NeedToBindGridHandler : Mediachase.BusinessFoundation.ICommand
    {
        #region ICommand Members
        /// <summary>
        /// Метод вызывается при выполнении обработчика
        /// </summary>
        /// <param name="Sender">ссылка на страницу</param>
        /// <param name="Element">параметры</param>
        public void Invoke(Object Sender, Object Element)
        {
            // Sender and Element are ignored; every call only requests a grid rebind through
            // CHelper.
            CHelper.RequireBindGrid();
        }
        #endregion
    }
}
