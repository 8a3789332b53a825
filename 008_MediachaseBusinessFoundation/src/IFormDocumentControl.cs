using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Mediachase.BusinessFoundation.Data.Meta.Management;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Holds the interface for the form document item control. 
	/// This interface is required to exchange data about the whole entity within the control. 
	/// For example, an item's primitive value (aggregation reference or function)
	/// </summary>
	public interface IFormDocumentControl
	{
		/// <summary>
		/// Loads from the DataItem's/whole entity's data.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		void LoadControlValues(object Sender);
		/// <summary>
		/// Saves to the DataItem's/whole entity's data.
		/// </summary>
		/// <param name="Sender">The sender.</param>
		void SaveControlValues(object Sender);
	}
}
