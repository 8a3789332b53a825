using System;
using System.Web;

namespace Mediachase.Ibn.Web.UI.MetaUIEntity.CommandHandlers
{
	/// <summary>
	/// Print Handler
	/// </summary>
	public class PrinterVersionHandler : Mediachase.BusinessFoundation.ICommand
	{
		#region ICommand Members
		/// <summary>
		/// Метод вызывается при выполнении обработчика
		/// </summary>
		/// <param name="Sender">ссылка на страницу</param>
		/// <param name="Element">параметры</param>
		public void Invoke(Object Sender, Object Element)
		{
            // Sets the printer-version flag in the context through CHelper; this handler never
            // clears it.
            CHelper.AddToContext(CHelper.PrinterVersionKey, true);
		}
		#endregion
	}
}
