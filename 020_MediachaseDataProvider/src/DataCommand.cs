using System.Data;
using System.Data.Common;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// A command for <see cref="DataService"/>: the text, the parameters and the database to run it on.
	/// </summary>
	public class DataCommand
	{
		/// <summary>
		/// Gets or sets the connection string of the database.
		/// </summary>
		public string ConnectionString { get; set; }

		/// <summary>
		/// Gets or sets the stored procedure name or the SQL text.
		/// </summary>
		public string CommandText { get; set; }

		/// <summary>
		/// Gets or sets how <see cref="CommandText"/> is read. The default is <see cref="System.Data.CommandType.StoredProcedure"/>.
		/// </summary>
		public CommandType CommandType { get; set; } = CommandType.StoredProcedure;

		/// <summary>
		/// Gets or sets the timeout in seconds; a negative value takes the one of <see cref="SqlDataProviderOptions"/>.
		/// </summary>
		public int CommandTimeout { get; set; } = -1;

		/// <summary>
		/// Gets or sets the parameters.
		/// </summary>
		public DataParameters Parameters { get; set; } = new DataParameters();

		/// <summary>
		/// Gets or sets the data set that <see cref="DataService.LoadDataSet"/> fills; when null a new one is made.
		/// </summary>
		public DataSet DataSet { get; set; }

		/// <summary>
		/// Gets or sets the mappings from the result sets to the tables of <see cref="DataSet"/>.
		/// </summary>
		public DataTableMapping[] TableMapping { get; set; }
	}
}
