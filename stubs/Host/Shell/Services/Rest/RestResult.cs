// Stands in for the CMS host framework: the data a REST store action answers with.
namespace EPiServer.Shell.Services.Rest
{
    public class RestResult
    {
        public object Data { get; set; }

        /// <summary>When set, the range of the items in Data.</summary>
        public ItemRange Range { get; set; }
    }
}
