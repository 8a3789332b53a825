namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// Binds UI commands to server handlers: registration, enable checks, client script, postback
	/// and client command generation.
	/// </summary>
	public interface ICommandHandler
	{
		/// <summary>
		/// Registers the infrastructure.
		/// </summary>
		/// <param name="sender">The sender.</param>
		void RegisterInfrastructure(object sender);

		/// <summary>
		/// Adds the command handler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="command">The command.</param>
		/// <param name="argument">The argument.</param>
		/// <returns>event or action registrator</returns>
		object AddCommandHandler(object sender, object command, object argument);

		/// <summary>
		/// Determines whether [is command target handler] [the specified sender].
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="command">The command.</param>
		/// <param name="argument">The argument.</param>
		/// <returns>
		/// 	<c>true</c> if [is command target handler] [the specified sender]; otherwise, <c>false</c>.
		/// </returns>
		bool IsCommandEnableHandler(object sender, object command, object argument);

		/// <summary>
		/// Gets the command script handler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="command">The command.</param>
		string GetCommandScriptHandler(object sender, object command);

		/// <summary>
		/// Posts back handler.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="command">The command.</param>
		/// <param name="argument">The argument.</param>
		void PostBackHandler(object sender, object command, object argument);

		/// <summary>
		/// Generates the client command.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="command">The command.</param>
		IClientCommand GenerateClientCommand(object sender, object command);
	}
}
