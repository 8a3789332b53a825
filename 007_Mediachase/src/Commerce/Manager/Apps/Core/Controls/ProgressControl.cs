using System;
using System.Collections.Generic;
using System.Threading;
using System.Web.UI;

namespace Mediachase.Commerce.Manager.Apps.Core.Controls
{
	/// <summary>
	/// Runs a long operation (an import or an export) on a thread of its own and keeps the progress messages it adds;
	/// the message that ends it (progress 100, or -1 for a failure) raises <see cref="ProgressCompleted"/> with its
	/// progress as the data.
	/// </summary>
	public class ProgressControl : UserControl
	{
		private readonly List<string> _messages = new List<string>();

		/// <summary>
		/// Occurs when the operation has finished.
		/// </summary>
		public event ProgressCompletedHandler ProgressCompleted;

		/// <summary>
		/// Gets the progress messages added so far.
		/// </summary>
		public string[] Messages
		{
			get { lock (_messages) { return _messages.ToArray(); } }
		}

		/// <summary>
		/// Starts the operation on a new thread.
		/// </summary>
		/// <param name="operation">The operation.</param>
		public void StartOperation(ThreadStart operation)
		{
			new Thread(operation) { IsBackground = true }.Start();
		}

		/// <summary>
		/// Adds a progress message.
		/// </summary>
		/// <param name="text">The message.</param>
		/// <param name="progress">The progress in percent; 100 ends the operation.</param>
		public void AddProgressMessageText(string text, int progress)
		{
			AddProgressMessageText(text, false, progress);
		}

		/// <summary>
		/// Adds a progress message, marked as an error or not.
		/// </summary>
		/// <param name="text">The message.</param>
		/// <param name="isError">Whether the message tells of an error.</param>
		/// <param name="progress">The progress in percent; 100 ends the operation, and -1 ends it as failed.</param>
		public void AddProgressMessageText(string text, bool isError, int progress)
		{
			lock (_messages)
			{
				_messages.Add(isError ? "Error: " + text : text);
			}
			if ((progress == 100 || progress < 0) && ProgressCompleted != null)
			{
				ProgressCompleted(progress);
			}
		}
	}
}
