using System;

namespace Mediachase.BusinessFoundation.Data.Sql.Management
{
	/// <summary>
	/// A column computed by an SQL expression; the expression refers to the primary table as AAA.
	/// </summary>
	[Serializable]
	public class ComputedColumn
	{
		private string _name;
		private string _expression;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComputedColumn"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="expression">The expression.</param>
		public ComputedColumn(string name, string expression)
		{
			_name = name;
			_expression = expression;
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the expression.
		/// </summary>
		public string Expression
		{
			get { return _expression; }
		}
	}
}
