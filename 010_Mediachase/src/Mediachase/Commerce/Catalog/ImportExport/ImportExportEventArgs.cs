namespace Mediachase.Commerce.Catalog.ImportExport
{
    using System;

    /// <summary>
    /// Carries a progress message and a completed percentage; the parameterless form starts with an
    /// empty message at zero percent.
    /// </summary>
    [Serializable]
    public class ImportExportEventArgs : EventArgs
    {
        #region Constructors and Destructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportEventArgs"/> class.
        /// </summary>
        public ImportExportEventArgs()
            : this(string.Empty, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportEventArgs"/> class.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="percentage">The percentage.</param>
        public ImportExportEventArgs(string message, double percentage)
        {
            Message = message;
            // Stored as given with no range check; the import job multiplies it by 100 and reports
            // it out of 10000.
            CompletedPercentage = percentage;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the message.
        /// </summary>
        /// <value>The message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the completed percentage.
        /// </summary>
        /// <value>The completed percentage.</value>
        public double CompletedPercentage { get; set; }
        #endregion
    }
}
