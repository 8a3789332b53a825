// Stands in for the CMS host framework: marks a gadget action that shows in the gadget's menu.
using System;

namespace EPiServer.Shell.Gadgets
{
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class GadgetActionAttribute : Attribute
    {
        /// <summary>The localization key of the menu text.</summary>
        public string TextResourceKey { get; set; }
    }
}
