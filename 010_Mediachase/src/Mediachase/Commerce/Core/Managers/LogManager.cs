using System.Web;
using Mediachase.Commerce.Core.Data;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Core.Managers;

/// <summary>
/// Writes the application log (the ApplicationLog table): who did which operation on which object,
/// from where, and whether it succeeded, such as the back office's log-ins and log-outs.
/// </summary>
public static class LogManager
{
	/// <summary>
	/// Writes a log entry for the user of the current request (empty when nobody is signed in).
	/// </summary>
	public static void WriteLog(string operation, string objectKey, string objectType, string source, string notes, bool succeeded)
	{
		string username = HttpContext.Current != null && HttpContext.Current.User != null && HttpContext.Current.User.Identity != null
			? HttpContext.Current.User.Identity.Name
			: string.Empty;
		WriteLog(operation, username, objectKey, objectType, source, notes, succeeded);
	}

	/// <summary>
	/// Writes a log entry for the named user.
	/// </summary>
	public static void WriteLog(string operation, string username, string objectKey, string objectType, string source, string notes, bool succeeded)
	{
		var command = CoreDataHelper.CreateDataCommand();
		command.CommandText = "ecf_ApplicationLog_Insert";
		command.Parameters.Add(new DataParameter("Source", source));
		command.Parameters.Add(new DataParameter("Operation", operation));
		command.Parameters.Add(new DataParameter("ObjectKey", objectKey));
		command.Parameters.Add(new DataParameter("ObjectType", objectType));
		command.Parameters.Add(new DataParameter("Username", username ?? string.Empty));
		command.Parameters.Add(new DataParameter("Succeeded", succeeded));
		command.Parameters.Add(new DataParameter("Notes", notes ?? string.Empty));
		command.Parameters.Add(new DataParameter("Created", DateTime.UtcNow));
		DataService.ExecuteNonExec(command);
	}
}
