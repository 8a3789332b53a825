using System.Data;
using System.Data.Common;
using Mediachase.Commerce.Core.Data;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Core.Managers;

/// <summary>
/// Reads the commerce-wide settings (default currency and language) kept in the CommonSettings table.
/// </summary>
public static class CommonSettingsManager
{
	private const string DefaultLanguageName = "DefaultLanguage";

	/// <summary>
	/// The names under which the settings are stored.
	/// </summary>
	public static class SettingsNames
	{
		public const string DefaultCurrencyCode = "DefaultCurrency";
	}

	/// <summary>
	/// Loads all common settings.
	/// </summary>
	public static SettingsDto GetSettingsDto()
	{
		var dto = new SettingsDto();
		var command = CoreDataHelper.CreateDataCommand();
		command.CommandType = CommandType.StoredProcedure;
		command.CommandText = "ecf_CommonSettings_Load";
		command.DataSet = dto;
		command.TableMapping = new[] { new DataTableMapping("Table", "CommonSettings") };
		DataService.LoadDataSet(command);
		dto.AcceptChanges();
		return dto;
	}

	/// <summary>
	/// Gets the code of the default currency, or null when none is set.
	/// </summary>
	public static string GetDefaultCurrency()
	{
		return GetSetting(SettingsNames.DefaultCurrencyCode);
	}

	/// <summary>
	/// Gets the name of the default language, or null when none is set.
	/// </summary>
	public static string GetDefaultLanguage()
	{
		return GetSetting(DefaultLanguageName);
	}

	private static string GetSetting(string name)
	{
		var row = (SettingsDto.CommonSettingsRow)GetSettingsDto().CommonSettings.Rows.Find(name);
		return row?.Value;
	}
}
