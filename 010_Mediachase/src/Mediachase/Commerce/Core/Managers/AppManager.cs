using Mediachase.Commerce.Core.Data;
using Mediachase.Commerce.Core.Dto;

namespace Mediachase.Commerce.Core.Managers;

/// <summary>
/// Contains methods that manage the E-Commerce application.
/// </summary>
public static class AppManager
{
	/// <summary>
	/// Gets the application Data Transfer Object (DTO).
	/// </summary>
	/// <returns>An instance of a <see cref="AppDto"/> object that represents information about an application.</returns>
	public static AppDto GetApplicationDto()
	{
		// Loads the default application; the overload below picks one by name.
		return AppAdmin.LoadApplicationDto();
	}

	public static AppDto GetApplicationDto(string name)
	{
		return AppAdmin.LoadApplicationDto(name);
	}

	/// <summary>
	/// Saves the information that is encapsulated by the specified application DTO.
	/// </summary>
	/// <param name="dto">A DTO that represents the application to save.</param>
	/// <exception cref="ArgumentNullException"><paramref name="dto"/> is null</exception>
	public static void SaveApplication(AppDto dto)
	{
		// Checked here so callers get ArgumentNullException before anything reaches AppAdmin.Save.
		if (dto == null)
			throw new ArgumentNullException(nameof(dto), "AppDto can not be null");
		AppAdmin.Save(dto);
	}
}
