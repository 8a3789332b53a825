/*
 * Describes one client-side grid action: an event paired either with a postback that refreshes a
 * control or with a named script action. The constructor used decides which kind it is. The fields
 * hold what a consumer such as ControlUpdateExtender passes on to client script.
 */
namespace Mediachase.BusinessFoundation
{
	public class ClientGridAction
	{
		#region .ctor()
		public ClientGridAction()
		{
		}

		/// <summary>
		/// Postback form: EventType is Postback, both action strings are empty, and ActionScript
		/// stays null from its field initializer.
		/// </summary>
		public ClientGridAction(ClientGridEvents EventName, string ControlUpdateId)
		{
			this.EventType = ClientGridEventType.Postback;
			this.EventName = EventName;
			this.ControlUpdateId = ControlUpdateId;
			this.ActionName = string.Empty;
			this.ActionParams = string.Empty;
		}

		/// <summary>
		/// Action form: EventType is Action and ControlUpdateId is empty, so no control is tied to
		/// the event.
		/// </summary>
		public ClientGridAction(ClientGridEvents EventName, string ActionName, string ActionParams, string ActionScript)
		{
			this.EventType = ClientGridEventType.Action;
			this.EventName = EventName;
			this.ActionName = ActionName;
			this.ActionParams = ActionParams;
			this.ActionScript = ActionScript;
			this.ControlUpdateId = string.Empty;
		}

		#endregion

		#region Public Properties
		public ClientGridEvents EventName
		{
			get { return eventName; }
			set { eventName = value; }
		}

		public ClientGridEventType EventType
		{
			get { return eventType; }
			set { eventType = value; }
		}

		public string ControlUpdateId
		{
			get { return controlUpdateId; }
			set { controlUpdateId = value; }
		}

		public string ActionName
		{
			get { return actionName; }
			set { actionName = value; }
		}

		public string ActionParams
		{
			get { return actionParams; }
			set { actionParams = value; }
		}

		public string ActionScript
		{
			get { return _actionScript; }
			set { _actionScript = value; }
		}
		#endregion Public Properties

		private ClientGridEvents eventName;
		private ClientGridEventType eventType;
		private string controlUpdateId;
		private string actionName;
		private string actionParams;
		private string _actionScript = null;
	}
}
