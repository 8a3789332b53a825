using System.Data;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// What <see cref="DataService"/> got back from running a <see cref="DataCommand"/>.
	/// </summary>
	public class DataResult
	{
		/// <summary>
		/// Gets the open reader of <see cref="DataService.LoadReader"/>; disposing it closes the connection.
		/// </summary>
		public IDataReader DataReader { get; internal set; }

		/// <summary>
		/// Gets the data set of <see cref="DataService.LoadDataSet"/>.
		/// </summary>
		public DataSet DataSet { get; internal set; }

		/// <summary>
		/// Gets the first column of the first row of <see cref="DataService.ExecuteScalar"/>.
		/// </summary>
		public object Scalar { get; internal set; }

		/// <summary>
		/// Gets the parameters of the command, holding the output values.
		/// </summary>
		public DataParameters Parameters { get; internal set; }
	}
}
