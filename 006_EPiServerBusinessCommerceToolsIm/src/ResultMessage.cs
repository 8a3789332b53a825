using System;

namespace EPiServer.Business.Commerce.Tools.ImportAsset
{
    /// <summary>
    /// A simple message class imply the status of Importing assets
    /// </summary>
    public class ResultMessage
    {
        /// <summary>
        /// Null when the operation did not throw. Message is set on every path, on success and on
        /// failure.
        /// </summary>
        public Exception Error { get; set; }
        public String Message { get; set; }
    }
}
