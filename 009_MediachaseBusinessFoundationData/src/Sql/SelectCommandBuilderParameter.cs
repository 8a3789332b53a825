using System;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// A filter value given as SQL text (e.g. a procedure parameter "@Id") with the parameters that
	/// text declares.
	/// </summary>
	public class SelectCommandBuilderParameter
	{
		private SqlParameterList _parameters = new SqlParameterList();
		private string _query = String.Empty;

		/// <summary>
		/// Gets the parameters the query refers to.
		/// </summary>
		public SqlParameterList Parameters
		{
			get { return _parameters; }
		}

		/// <summary>
		/// Gets or sets the SQL text written in place of the value.
		/// </summary>
		public string Query
		{
			get { return _query; }
			set { _query = value; }
		}
	}
}
