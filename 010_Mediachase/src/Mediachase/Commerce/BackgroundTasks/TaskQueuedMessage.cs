/*
 * Creates a progress message at the current UTC time, labelled "Queued", with other arguments zero
 * or null.
 */
using System;

namespace Mediachase.Commerce.BackgroundTasks
{
	public class TaskQueuedMessage : BackgroundTaskMessage
	{
		public TaskQueuedMessage(string message)
			: base(DateTime.UtcNow, BackgroundTaskMessageType.Progress, message, "Queued", 0, 0, 0, 0, null, null, null)
		{
		}
	}
}
