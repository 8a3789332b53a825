using System.Configuration.Provider;

namespace Mediachase.Commerce.Engine.Images
{
	/// <summary>
	/// ImageProvider is the base provider object for the image providers configured in the image service section.
	/// </summary>
	public abstract class ImageProvider : ProviderBase
	{
	}
}
