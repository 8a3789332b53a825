using System.IO;

namespace Mediachase.MetaDataPlus.Import
{
    /// <summary>
    /// Provides descriptions and methods to resolve incoming data
    /// </summary>
    public interface IIncomingDataParser
    {
        /// <summary>
        /// Provide caption for parser
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Provides parser description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Parses data
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="stream"></param>
        /// <returns></returns>
        System.Data.DataSet Parse(string fileName, Stream stream);

        /// <summary>
        /// Checks if it is possible to use this parser to parse data
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="stream"></param>
        /// <returns></returns>
        bool CanParse(string fileName, Stream stream);
    }
}
