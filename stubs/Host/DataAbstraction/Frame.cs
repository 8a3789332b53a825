// Stands in for the CMS host framework: a target frame that links can open in.
using System.Collections.Generic;

namespace EPiServer.DataAbstraction
{
    /// <summary>
    /// A named link target. The targets are the two that browsers define for whole windows.
    /// </summary>
    public class Frame
    {
        public Frame(string name, string description)
        {
            Name = name;
            LocalizedDescription = description;
        }

        public string Name { get; }

        public string LocalizedDescription { get; }

        public static IList<Frame> List() => new List<Frame>
        {
            new Frame("_blank", "Open the link in a new window"),
            new Frame("_top", "Open the link in the whole window")
        };
    }
}
