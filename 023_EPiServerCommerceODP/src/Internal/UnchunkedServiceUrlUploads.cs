using System;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.Runtime.Internal;
using Amazon.S3;

namespace EPiServer.Commerce.ODP.Internal
{
    /// <summary>
    /// Sends the uploads of S3 clients that have a service URL (an S3-compatible server set in
    /// <see cref="S3Options.ServiceUrl"/>) as one plain body instead of the signed chunks the SDK
    /// uses over HTTP, which such servers store as they come. Uploads to the regions' hosts are
    /// left as they are.
    /// </summary>
    internal class UnchunkedServiceUrlUploads : IRuntimePipelineCustomizer
    {
        private static readonly object Gate = new object();
        private static bool _registered;

        public string UniqueName => "EPiServer.Commerce.ODP.UnchunkedServiceUrlUploads";

        public static void Register()
        {
            lock (Gate)
            {
                if (!_registered)
                {
                    RuntimePipelineCustomizerRegistry.Instance.Register(new UnchunkedServiceUrlUploads());
                    _registered = true;
                }
            }
        }

        public void Customize(Type type, RuntimePipeline pipeline)
        {
            if (typeof(AmazonS3Client).IsAssignableFrom(type))
            {
                pipeline.AddHandlerBefore<Marshaller>(new Handler());
            }
        }

        private class Handler : PipelineHandler
        {
            public override void InvokeSync(IExecutionContext executionContext)
            {
                Apply(executionContext);
                base.InvokeSync(executionContext);
            }

            public override Task<T> InvokeAsync<T>(IExecutionContext executionContext)
            {
                Apply(executionContext);
                return base.InvokeAsync<T>(executionContext);
            }

            private static void Apply(IExecutionContext executionContext)
            {
                if (!string.IsNullOrEmpty(executionContext.RequestContext.ClientConfig.ServiceURL))
                {
                    if (executionContext.RequestContext.OriginalRequest is Amazon.S3.Model.PutObjectRequest put)
                    {
                        put.UseChunkEncoding = false;
                    }
                }
            }
        }
    }
}
