using Mediachase.MetaDataPlus.Configurator;
using System;
using System.Data;
using System.IO;

namespace Mediachase.MetaDataPlus.Import.Parser
{
	/// <summary>
	/// Represents xml data provider
	/// </summary>
	public class XmlIncomingDataParser : IIncomingDataParser
	{
		#region Properties

		/// <summary>
		/// Gets the description.
		/// </summary>
		/// <value>The description.</value>
		public string Description
		{
			get
			{
				return "Mediachase.MetaDataPlus.Import.Parser.XmlIncomingDataParser";
			}
		}

		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return "XmlIncomingDataParser";
			}
		}
		#endregion

		#region IIncomingDataParser Members
		/// <summary>
		/// Parses the specified file name.
		/// </summary>
		/// <param name="FileName">Name of the file.</param>
		/// <param name="stream">The stream.</param>
		/// <returns></returns>
		public virtual DataSet Parse(string FileName, Stream stream)
		{
			DataSet ds = new DataSet();

			// A non-null stream takes precedence, and FileName is used only when stream is null.
			if (stream != null)
				ds.ReadXml(stream);
			else
				ds.ReadXml(FileName);

			return ds;
		}

		/// <summary>
		/// Determines whether this instance can parse the specified file name.
		/// </summary>
		/// <param name="FileName">Name of the file.</param>
		/// <param name="stream">The stream.</param>
		/// <returns>
		/// 	<c>true</c> if this instance can parse the specified file name; otherwise, <c>false</c>.
		/// </returns>
		public bool CanParse(string FileName, Stream stream)
		{
			// A full parse is run and its result discarded, so any failure, whether I/O or
			// malformed XML, reports false. A seekable stream is returned to its starting
			// position afterwards, so a following Parse call on the same stream reads the same data.
			long startPosition = (stream != null && stream.CanSeek) ? stream.Position : 0;
			try
			{
				DataSet dsXml = Parse(FileName, stream);
				return true;
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				if (stream != null && stream.CanSeek)
					stream.Position = startPosition;
			}
		}
		#endregion
	}
}
