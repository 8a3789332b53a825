#region

using System.Collections;
using System.Data;
using Microsoft.Data.SqlClient;

#endregion

namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	///     Represents a collection of Sql parameters.
	/// </summary>
	/// <threadsafety static="true" instance="false" />
	public class SqlParameterList : CollectionBase
	{
		/// <summary>
		///     Initializes a new instance of the <see cref="SqlParameterList" /> class.
		/// </summary>
		public SqlParameterList()
		{
		}

		/// <summary>
		///     Adds the specified param.
		/// </summary>
		/// <param name="param">The param.</param>
		/// <returns></returns>
		public virtual int Add(SqlParameter param)
		{
			return this.InnerList.Add(param);
		}

		/// <summary>
		///     Creates and add <see cref="SqlParameter" />.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public virtual SqlParameter Add(string parameterName,
			object value)
		{
			// This constructor infers the SQL type from the runtime type of value.
			var param = new SqlParameter(parameterName, value);
			this.InnerList.Add(param);
			return param;
		}

		/// <summary>
		///     Creates and add <see cref="SqlParameter" />.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="dbType">Type of the database.</param>
		/// <returns></returns>
		public virtual SqlParameter Add(string parameterName,
			SqlDbType dbType)
		{
			var param = new SqlParameter(parameterName, dbType);
			this.InnerList.Add(param);
			return param;
		}

		/// <summary>
		///     Creates and add <see cref="SqlParameter" />.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="dbType">Type of the database.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public virtual SqlParameter Add(string parameterName,
			SqlDbType dbType,
			object value)
		{
			var param = new SqlParameter(parameterName, dbType);
			// Value is set separately because this constructor takes only the type, which fixes
			// the SQL type instead of inferring it.
			param.Value = value;
			this.InnerList.Add(param);
			return param;
		}

		/// <summary>
		///     Adds the specified parameter object. Parameter name will be generated automatically.
		/// </summary>
		/// <param name="dbType">Type of the database.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public virtual SqlParameter Add(SqlDbType dbType,
			object value)
		{
			// The name comes from the current count, so with two parameters already added this one
			// becomes @AutoParam3.
			var param =
				new SqlParameter
					(string.Format
						(System.Globalization.CultureInfo.InvariantCulture, "@AutoParam{0}", this.Count + 1),
						dbType);
			param.Value = value;
			this.InnerList.Add(param);
			return param;
		}

		/// <summary>
		///     Creates and add <see cref="SqlParameter" />.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <param name="dbType">Type of the database.</param>
		/// <param name="size">The size.</param>
		/// <param name="value">The value.</param>
		/// <returns></returns>
		public virtual SqlParameter Add(string parameterName,
			SqlDbType dbType,
			int size,
			object value)
		{
			var param = new SqlParameter(parameterName, dbType, size);
			param.Value = value;
			this.InnerList.Add(param);
			return param;
		}

		/// <summary>
		///     Removes the specified param.
		/// </summary>
		/// <param name="param">The param.</param>
		public virtual void Remove
			(SqlParameter param)
		{
			this.InnerList.Remove(param);
		}

		/// <summary>
		///     Gets or sets the <see cref="SqlParameter" /> at the specified index.
		/// </summary>
		/// <value></value>
		public virtual SqlParameter this[int index]
		{
			get => (SqlParameter)this.InnerList[index];
			set => this.InnerList[index] = value;
		}

		/// <summary>
		///     Returns full array of parameters.
		/// </summary>
		/// <returns></returns>
		public SqlParameter[] ToArray()
		{
			// Passing null to the params overload leaves addParams null, which ToArray handles as
			// "no extra parameters".
			return ToArray(null);
		}

		/// <summary>
		///     Returns full array of parameters with additional members.
		/// </summary>
		/// <param name="addParams">The add params.</param>
		/// <returns></returns>
		public virtual SqlParameter[] ToArray(params SqlParameter[] addParams)
		{
			// Capacity is preset to the final total so the list is allocated only once.
			var parameters = new ArrayList((addParams == null ? 0 : addParams.Length) + this.Count);
			if (addParams != null)
			{
				// Extra parameters come first, ahead of this collection's own, in the returned
				// array.
				parameters.AddRange(addParams);
			}

			parameters.AddRange(this.InnerList);

			return (SqlParameter[])parameters.ToArray(typeof(SqlParameter));
		}

		/// <summary>
		///     Determines whether the specified param name contains.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns>
		///     <c>true</c> if the collection of parameters contains parameter with the specified name; otherwise,
		///     <c>false</c>.
		/// </returns>
		public bool Contains(string paramName)
		{
			// Names are compared ordinally and case-sensitively, so paramName must include the "@"
			// prefix exactly as stored.
			foreach (SqlParameter parameter in this)
			{
				if (parameter.ParameterName == paramName)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		///     Indexes the of.
		/// </summary>
		/// <param name="paramName">Name of the param.</param>
		/// <returns></returns>
		public int IndexOf(string paramName)
		{
			// Returns the first match when names repeat, and -1 when none matches.
			for (var i = 0; i < this.Count; i++)
			{
				if (this[i].ParameterName == paramName)
				{
					return i;
				}
			}

			return -1;
		}

		/// <summary>
		///     Gets the <see cref="T:SqlParameter" /> with the specified param name.
		/// </summary>
		/// <value></value>
		public SqlParameter this[string paramName]
		{
			get
			{
				for (var i = 0; i < this.Count; i++)
				{
					var value = this[i];
					if (value.ParameterName == paramName)
					{
						return value;
					}
				}

				// A missing name yields null rather than an exception.
				return null;
			}
		}
	}
}
