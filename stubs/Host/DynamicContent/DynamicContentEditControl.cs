// Stands in for the CMS host framework: the base of user controls that edit the settings of dynamic content.
namespace EPiServer.DynamicContent
{
    public abstract class DynamicContentEditControl : UserControlBase
    {
        /// <summary>The dynamic content being edited.</summary>
        public IDynamicContentControl DynamicContent { get; set; }

        /// <summary>Writes the control's values into <see cref="DynamicContent"/> before it is saved.</summary>
        public abstract void PrepareForSave();
    }
}
