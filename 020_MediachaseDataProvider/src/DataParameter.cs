using System.Data;

namespace Mediachase.Data.Provider
{
	/// <summary>
	/// A named parameter of a <see cref="DataCommand"/>. The name is given without the leading "@".
	/// </summary>
	public class DataParameter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="DataParameter"/> class; the database type is
		/// taken from the value (a <see cref="DataTable"/> goes as a table-valued parameter).
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		public DataParameter(string name, object value)
		{
			Name = name;
			Value = value;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataParameter"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		/// <param name="dataType">The database type.</param>
		public DataParameter(string name, object value, DataParameterType dataType)
			: this(name, value)
		{
			DataType = dataType;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataParameter"/> class.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="value">The value.</param>
		/// <param name="dataType">The database type.</param>
		/// <param name="size">The size.</param>
		public DataParameter(string name, object value, DataParameterType dataType, int size)
			: this(name, value, dataType)
		{
			Size = size;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataParameter"/> class with no value, as for
		/// an output parameter.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="dataType">The database type.</param>
		public DataParameter(string name, DataParameterType dataType)
			: this(name, null, dataType)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataParameter"/> class with no value and the
		/// database type of the <see cref="SqlDbType"/> with the same number, as for an output parameter.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="sqlDbType">The SQL Server type.</param>
		public DataParameter(string name, SqlDbType sqlDbType)
			: this(name, null, (DataParameterType)sqlDbType)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DataParameter"/> class with no value, as for
		/// an output parameter.
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="dataType">The database type.</param>
		/// <param name="size">The size.</param>
		public DataParameter(string name, DataParameterType dataType, int size)
			: this(name, null, dataType, size)
		{
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		public string Name { get; }

		/// <summary>
		/// Gets or sets the value; after the command has run, output parameters hold the value the
		/// database gave back.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Gets the database type, or null when it is taken from the value.
		/// </summary>
		public DataParameterType? DataType { get; }

		/// <summary>
		/// Gets the size, or 0 when it is taken from the value; -1 stands for (max).
		/// </summary>
		public int Size { get; }

		/// <summary>
		/// Gets or sets the direction. The default is <see cref="ParameterDirection.Input"/>.
		/// </summary>
		public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
	}
}
