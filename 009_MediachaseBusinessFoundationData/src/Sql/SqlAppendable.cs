using System;
using System.Data;
using System.Text;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// SQL text with the parameters it refers to; command builders write into it.
	/// </summary>
	public abstract class SqlAppendable
	{
		private StringBuilder _text = new StringBuilder();
		private SqlParameterList _parameters = new SqlParameterList();

		/// <summary>
		/// Gets the text.
		/// </summary>
		public StringBuilder Text
		{
			get { return _text; }
		}

		/// <summary>
		/// Gets the parameters.
		/// </summary>
		public SqlParameterList Parameters
		{
			get { return _parameters; }
		}

		public void Append(string value)
		{
			_text.Append(value);
		}

		public void AppendLine()
		{
			_text.AppendLine();
		}

		public void AppendLine(string value)
		{
			_text.AppendLine(value);
		}

		/// <summary>
		/// Adds the parameter; a parameter of the same name that is already there is kept and
		/// returned, so one key can be referred to from several statements.
		/// </summary>
		public SqlParameter AddParameter(string parameterName, SqlDbType dbType, object value)
		{
			if (_parameters.Contains(parameterName))
				return _parameters[parameterName];
			return _parameters.Add(parameterName, dbType, SqlHelper.Null2DBNull(value));
		}

		/// <summary>
		/// Adds the parameter with a size; see <see cref="AddParameter(string, SqlDbType, object)"/>.
		/// </summary>
		public SqlParameter AddParameter(string parameterName, SqlDbType dbType, int size, object value)
		{
			if (_parameters.Contains(parameterName))
				return _parameters[parameterName];
			return _parameters.Add(parameterName, dbType, size, SqlHelper.Null2DBNull(value));
		}

		/// <summary>
		/// Adds a parameter with a generated name (@AutoParamN) and returns its name.
		/// </summary>
		public string AddParameter(SqlDbType dbType, object value)
		{
			return _parameters.Add(dbType, SqlHelper.Null2DBNull(value)).ParameterName;
		}

		/// <summary>
		/// Clears the text and the parameters.
		/// </summary>
		public virtual void Clear()
		{
			_text.Length = 0;
			_parameters.Clear();
		}

		public override string ToString()
		{
			return _text.ToString();
		}
	}
}
