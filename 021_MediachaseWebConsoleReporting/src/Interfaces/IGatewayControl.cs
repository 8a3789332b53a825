namespace Mediachase.Web.Console.Interfaces
{
	/// <summary>
	/// The configuration control of a payment or shipping gateway, shown when its method is edited: it loads the
	/// method's data set, binds it and saves its parameters back into it.
	/// </summary>
	public interface IGatewayControl
	{
		/// <summary>
		/// Binds the controls to the loaded object.
		/// </summary>
		void BindData();

		/// <summary>
		/// Saves the control's values into the edited object.
		/// </summary>
		void SaveChanges(object dto);

		/// <summary>
		/// Loads the edited object.
		/// </summary>
		void LoadObject(object dto);

		/// <summary>
		/// Gets or sets the validation group of the control's validators.
		/// </summary>
		string ValidationGroup { get; set; }
	}
}
