using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Web.UI;
using System.Web.UI.Design;

namespace Mediachase.FileUploader.Web.UI.Design
{
	/// <summary>
	/// Provides design-time support for the <linktocmp linkcolor="408080" hovercolor="950000" textcolor="FF0000">CompositeControl</linktocmp>.
	/// </summary>
	public class CompositeControlDesigner : ControlDesigner
	{
		/// <summary>
		/// Generates the design-time HTML for the designed control.
		/// </summary>
		/// <returns>
		/// The design-time HTML for the control this designer is designing.
		/// </returns>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
		public override string GetDesignTimeHtml()
		{
			// Reading Controls makes the CompositeControl create its child controls before
			// design-time HTML is generated. The local variable itself is not used.
			ControlCollection childControls = ((Control)Component).Controls;
			return base.GetDesignTimeHtml();
		}

		/// <summary>
		/// Initializes the designer and the specified component for design.
		/// </summary>
		/// <param name="component">The <see cref="T:System.Web.UI.Control"/> being designed by this instance of the designer.</param>
		/// <exception cref="T:System.ArgumentException">
		/// <paramref name="component"/> is not a <see cref="T:System.Web.UI.Control"/>.
		/// </exception>
		[SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters")]
        public override void Initialize(IComponent component)
		{
			// Throws only when the component is neither a Control nor an INamingContainer. Any
			// Control is accepted, even one that is not a container.
			if (!(component is Control) && !(component is INamingContainer))
			{
				throw new ArgumentException("Component must be a container control.", "component");
			}
			base.Initialize(component);
		}
	}
}
