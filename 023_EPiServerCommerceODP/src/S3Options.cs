namespace EPiServer.Commerce.ODP
{
    /// <summary>
    /// Credentials and location of the S3 bucket that receives the export files.
    /// </summary>
    public class S3Options
    {
        public string BucketName { get; set; }

        public string AccessKeyId { get; set; }

        public string SecretAccessKey { get; set; }

        /// <summary>
        /// Optional; a blank value falls back to us-east-1.
        /// </summary>
        public string Region { get; set; }

        /// <summary>
        /// Optional; the address of an S3-compatible server to use instead of the region's S3
        /// host, reached with path-style addressing.
        /// </summary>
        public string ServiceUrl { get; set; }
    }
}
