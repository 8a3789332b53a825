/*
 * Creates a progress message at the current UTC time, labelled "Started", with other arguments
 * zero or null.
 */
using System;

namespace Mediachase.Commerce.BackgroundTasks
{
	public class TaskStartedMessage : BackgroundTaskMessage
	{
		public TaskStartedMessage(string message)
			: base(DateTime.UtcNow, BackgroundTaskMessageType.Progress, message, "Started", 0, 0, 0, 0, null, null, null)
		{
		}
	}
}
