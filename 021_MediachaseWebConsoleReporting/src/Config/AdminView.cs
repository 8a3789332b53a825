using System.Collections;
using System.Collections.Generic;

namespace Mediachase.Web.Console.Config
{
	/// <summary>
	/// A console view as the view configuration declares it: the attributes of its View element
	/// (such as "permissions") and the columns of its grid.
	/// </summary>
	public class AdminView
	{
		private readonly Hashtable _attributes = new Hashtable();
		private readonly List<ViewColumn> _columns = new List<ViewColumn>();

		/// <summary>Gets the attributes of the view, by name.</summary>
		public Hashtable Attributes
		{
			get { return _attributes; }
		}

		/// <summary>Gets the columns of the view's grid, in their configured order.</summary>
		public List<ViewColumn> Columns
		{
			get { return _columns; }
		}
	}
}
