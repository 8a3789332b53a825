using System;
using System.Web;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers
{
	/// <summary>
	/// Update grid handler
	/// </summary>
	public class NeedToDataBindHandler : Mediachase.BusinessFoundation.ICommand
	{
		#region ICommand Members
		/// <summary>
		/// Метод вызывается при выполнении обработчика
		/// </summary>
		/// <param name="Sender">ссылка на страницу</param>
		/// <param name="Element">параметры</param>
		public void Invoke(Object Sender, Object Element)
		{
			// Sender and Element are ignored; this is the same data-bind request the delete
			// handlers make.
			CHelper.RequireDataBind();
		}
		#endregion
	}
}
