using System;
using System.Web;
using System.Web.UI;


using System.Web.UI.WebControls;


namespace Mediachase.Web.Console.Reporting
{
	/// <summary>
    /// This class is not used. Will remain at least until september 2016.
	/// </summary>
    [Obsolete("This class is not used. Will remain at least until september 2016.")]
	public class RdlcEngine
	{
		/// <summary>
		/// Empty constructor keeps the type instantiable so existing references still compile, with
		/// an obsolete warning.
		/// </summary>
		public RdlcEngine()
		{
		}
	}
}
