// Stands in for the CMS host framework: the range of items a REST request asks for or a result holds.
namespace EPiServer.Shell.Services.Rest
{
    public class ItemRange
    {
        /// <summary>Index of the first item.</summary>
        public int? Start { get; set; }

        /// <summary>Index of the last item.</summary>
        public int? End { get; set; }

        /// <summary>The number of items there are in all.</summary>
        public int? Total { get; set; }
    }
}
