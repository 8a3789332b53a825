using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Business.Mapping
{
	/// <summary>
	/// Represents a list of <see cref="MappingError"/>.
	/// </summary>
	public class MappingErrorCollection : List<MappingError>
	{
	}

	/// <summary>
	/// Represents the exception that is thrown when a MappingExceotion occured.
	/// </summary>
	[Serializable]
	public class MappingException : Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MappingException"/> class.
		/// </summary>
		public MappingException() {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MappingException"/> class with a specified error message.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		public MappingException(string message) : base(message) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MappingException"/> class with a specified error message and a reference to the inner exception that is the cause of this exception.
		/// </summary>
		/// <param name="message">The message that describes the error.</param>
		/// <param name="inner">The exception that is the cause of the current exception.</param>
		public MappingException(string message, Exception inner) : base(message, inner) {}

		/// <summary>
		/// Initializes a new instance of the <see cref="MappingException"/> class with serialized data.
		/// </summary>
		/// <param name="info">The object that holds the serialized object data.</param>
		/// <param name="context">The contextual information about the source or destination.</param>
		protected MappingException( System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context )
			: base( info, context ) {}
	}

	/// <summary>
	/// Determines the type of mapping error.
	/// </summary>
	public enum MappingErrorType
	{
		/// <summary>
		/// Error is generated from mapped entity.
		/// </summary>
		Entity,
		/// <summary>
		/// Error is generated for row during mapping operation.
		/// </summary>
		Row
	}

	/// <summary>
	/// Represent an error occured during mapping operation.
	/// </summary>
	[Serializable]
	public class MappingError 
	{
		/// <summary>
		/// Gets or sets the type of error.
		/// </summary>
		/// <value>The type of error.</value>
		public MappingErrorType ErrorType { get; set; }
		/// <summary>
		/// Gets or sets the error description.
		/// </summary>
		/// <value>The error description.</value>
		public string ErrorDescr { get; set; }
		/// <summary>
		/// Gets or sets the source <see cref="DataRow"/> that caused mapping error.
		/// </summary>
		/// <value>The row caused.</value>
		public DataRow Row { get; set; }
		/// <summary>
		/// Gets or sets the source <see cref="DataColumn"/> that caused mapping error.
		/// </summary>
		/// <value>The column that caused mapping error.</value>
		public DataColumn Column { get; set; }
		/// <summary>
		/// Gets or sets the source <see cref="DataTable"/> that caused mapping error.
		/// </summary>
		/// <value>The table that caused mapping error.</value>
		public DataTable Table { get; set; }
		/// <summary>
		/// Gets or sets the exception.
		/// </summary>
		/// <value>The exception.</value>
		public Exception Exception { get; set; }
		/// <summary>
		/// Initializes a new instance of the <see cref="MappingError"/> class.
		/// </summary>
		/// <param name="type">Type of the error.</param>
		/// <param name="descr">The error description.</param>
		public MappingError(MappingErrorType type, string descr)
		{
			// This overload leaves Row, Column, Table and Exception null. GetErrorLog reads Row
			// from every error, so errors passed there need a Row set afterwards.
			ErrorType = type;
			ErrorDescr = descr;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MappingError"/> class.
		/// </summary>
		/// <param name="type">Type of the error.</param>
		/// <param name="descr">The error description.</param>
		/// <param name="row">The row during mapping took place.</param>
		public MappingError(MappingErrorType type, string descr, DataRow row)
		{
			ErrorType = type;
			ErrorDescr = descr;
			Row = row;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString ()
		{
			// Returns only the type name. Use GetErrorLog for a readable report.
			return base.ToString ();
		}

		/// <summary>
		/// The value is written verbatim, so callers must HTML-encode any text taken from data.
		/// Null arguments are rejected rather than written as empty.
		/// </summary>
		private static void AppendTag(StringBuilder output, string tag, string value)
		{
			if( output == null )
				throw new ArgumentNullException( "output" );
			if( tag == null )
				throw new ArgumentNullException( "tag" );
			if( value == null )
				throw new ArgumentNullException( "value" );

			output.Append( "<" );
			output.Append( tag );
			output.Append( ">" );
			output.Append( value );
			output.Append( "</" );
			output.Append( tag );
			output.Append( ">" );
		}

		private static void AppendTag(StringBuilder output, string tag, string attribute, string value)
		{
			AppendTag( output, tag, attribute, value, false );
		}

		/// <summary>
		/// The attribute text goes inside the opening tag as is, for example "&lt;TD
		/// valign=top&gt;". When xmlConversion is false the value is also written raw, so it must
		/// already be encoded or be markup such as "&amp;nbsp;".
		/// </summary>
		private static void AppendTag(StringBuilder output, string tag, string attribute, string value, bool xmlConversion)
		{
			output.Append( "<" );
			output.Append( tag );
			output.Append( ' ' );
			output.Append( attribute );
			output.Append( ">" );

			if (xmlConversion)
			{
				// The writers wrap the same builder, so the escaped text lands directly in output.
				// Disposing them flushes any pending characters before the closing tag is
				// appended.
				using (StringWriter sw = new StringWriter(output, CultureInfo.InvariantCulture))
				using (XmlTextWriter xtw = new XmlTextWriter(sw))
				{
					xtw.WriteString(value);
				}
			}
			else
			{
				output.Append(value);
			}
			output.Append( "</" );
			output.Append( tag );
			output.Append( ">" );
		}

		/// <summary>
		/// Gets the error log.
		/// </summary>
		/// <param name="errors">The errors.</param>
		/// <returns></returns>
		public static string GetErrorLog(params MappingError[] errors)
		{
			// An empty array is allowed. It produces the page heading with no table.
			if (errors == null)
				throw new ArgumentNullException("errors");

			StringBuilder output = new StringBuilder();

			output.AppendLine("<HTML>");
			output.AppendLine("<HEAD>");
			output.AppendLine("<meta http-equiv='Content-Type' content='text/html; charset=UTF-8'>");
			output.AppendLine("</HEAD>");
			output.AppendLine("<BODY>");
            #region FragmentProcessingView
            // Uses local time formatted with the current culture.
            output.AppendFormat("Ibn List Import Errors ({0})<BR>", DateTime.Now);
            output.AppendLine("This errors occured when the list imported external data.<HR>");
            #endregion

			if (errors.Length > 0)
			{
				output.AppendLine("<TABLE BORDER=\"1\">");
				output.Append("<TR>");
				AppendTag(output, "TH", "Error Type");
				AppendTag(output, "TH", "Error");
				AppendTag(output, "TH", "Exception");
				AppendTag(output, "TH", "Columns");
				// The header columns come from the first error's row. Every error must have a
				// non-null Row, and its table should share this column layout, or the cells will
				// not line up under the headers.
				foreach (DataColumn c in errors[0].Row.Table.Columns)
				{
					AppendTag(output, "TH", WebUtility.HtmlEncode(c.ColumnName));
				}
				output.Append("</TR>");
				foreach (MappingError err in errors)
				{
					output.Append("<TR>");
					// The enum name is a plain identifier, so it is written without encoding.
					AppendTag(output, "TD", "valign=top", err.ErrorType.ToString());
					AppendTag(output, "TD", "valign=top", WebUtility.HtmlEncode(err.ErrorDescr));
					// "&nbsp;" is already an entity, so it is passed raw to keep empty cells from
					// collapsing.
					AppendTag(output, "TD", "valign=top", (err.Exception!= null) ? WebUtility.HtmlEncode(err.Exception.ToString()) : "&nbsp;");
					// This fills the "Columns" header cell. The row's own values follow, one cell
					// per table column.
					AppendTag(output, "TD", "valign=top", "&nbsp;");
					foreach (DataColumn c in err.Row.Table.Columns)
					{
						object value = err.Row[c];
						// DBNull and null show as "NULL", while an empty string shows as a blank
						// cell. This keeps missing values distinguishable from empty text.
						if (value == DBNull.Value || value == null)
							AppendTag(output, "TD", "valign=top", "NULL");
						else
						{
							string s = value as string;
							if (s != null && s.Length == 0)
								AppendTag(output, "TD", "valign=top", "&nbsp;");
							else
								AppendTag(output, "TD", "valign=top", WebUtility.HtmlEncode(value.ToString()));
						}
					}
					output.Append("</TR>");

					output.Append("<TR>");
					
					output.Append("</TR>");
		
				}
				output.AppendLine("</TABLE>");
			}

			output.AppendLine("</BODY>");
			output.AppendLine("</HTML>");
			
			return output.ToString();
		}
	}
}
