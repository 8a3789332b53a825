using System;
using System.Data;
using System.Globalization;
using System.Text;
using Microsoft.Data.SqlClient;

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// The SQL script a command builder writes. It can be run as text with its parameters, or
	/// wrapped into a stored procedure whose parameters are the script's parameters.
	/// </summary>
	public class SqlScript : SqlAppendable, IDisposable
	{
		/// <summary>
		/// Gets the script that creates a stored procedure with the specified name running this
		/// script.
		/// </summary>
		/// <param name="name">The procedure name.</param>
		public string GetCreateSPScript(string name)
		{
			if (name == null)
				throw new ArgumentNullException("name");

			StringBuilder sb = new StringBuilder();
			sb.Append("CREATE PROCEDURE [dbo].[");
			sb.Append(name.Replace("]", "]]"));
			sb.AppendLine("]");

			bool first = true;
			foreach (SqlParameter param in this.Parameters)
			{
				if (!first)
					sb.AppendLine(",");
				first = false;

				sb.Append(param.ParameterName);
				sb.Append(" ");
				sb.Append(GetSqlTypeName(param));
				if (param.Direction == ParameterDirection.Output || param.Direction == ParameterDirection.InputOutput)
					sb.Append(" = NULL OUTPUT");
				else
					sb.Append(" = NULL");
			}
			if (!first)
				sb.AppendLine();

			sb.AppendLine("AS");
			sb.Append(this.Text.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// The T-SQL type of a parameter: character and binary types carry their size (MAX when
		/// none is set), decimal its precision and scale.
		/// </summary>
		private static string GetSqlTypeName(SqlParameter param)
		{
			string typeName = param.SqlDbType.ToString().ToLowerInvariant();
			switch (param.SqlDbType)
			{
				case SqlDbType.NVarChar:
				case SqlDbType.VarChar:
				case SqlDbType.VarBinary:
					return string.Format(CultureInfo.InvariantCulture, "{0}({1})", typeName, (param.Size > 0 && param.Size <= 8000) ? param.Size.ToString(CultureInfo.InvariantCulture) : "MAX");
				case SqlDbType.NChar:
				case SqlDbType.Char:
				case SqlDbType.Binary:
					return string.Format(CultureInfo.InvariantCulture, "{0}({1})", typeName, param.Size > 0 ? param.Size : 1);
				case SqlDbType.Decimal:
					return param.Precision > 0
						? string.Format(CultureInfo.InvariantCulture, "decimal({0},{1})", param.Precision, param.Scale)
						: "decimal(38,9)";
				default:
					return typeName;
			}
		}

		/// <summary>
		/// Two scripts with the same text give the same hash, so the name of a temporary procedure
		/// made from the hash stays the same from call to call.
		/// </summary>
		public override int GetHashCode()
		{
			return this.Text.ToString().GetHashCode();
		}

		public override bool Equals(object obj)
		{
			SqlScript other = obj as SqlScript;
			return other != null && other.Text.ToString() == this.Text.ToString();
		}

		#region IDisposable Members
		public void Dispose()
		{
			this.Clear();
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
