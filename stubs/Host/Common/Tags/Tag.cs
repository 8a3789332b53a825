// Stands in for the CMS host framework: a community tag.
namespace EPiServer.Common.Tags
{
    public class Tag
    {
        public Tag()
        {
        }

        public Tag(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
    }
}
