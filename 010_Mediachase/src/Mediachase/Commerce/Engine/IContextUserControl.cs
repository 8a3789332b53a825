using System.Collections;

namespace Mediachase.Commerce.Engine
{
    /// <summary>
    /// Control that accepts a context dictionary before it renders.
    /// </summary>
    public interface IContextUserControl
    {
        /// <summary>
        /// Loads the context.
        /// </summary>
        /// <param name="context">The context.</param>
        void LoadContext(IDictionary context);
    }
}
