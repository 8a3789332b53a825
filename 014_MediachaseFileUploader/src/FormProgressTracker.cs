/*
 * Tracks upload progress for in-process forms in a hashtable keyed by each form's unique ID, and
 * every read or write happens under a lock on that table. UpdateFormPostProgress and
 * CompletedPostProgress register a form the first time they see it and then change the stored
 * instance in place. GetFormInfo returns read-only snapshots, CancelUpload flags the stored form,
 * and RemoveFormInfo and DeleteExpired drop entries.
 */
using System;
using System.Collections;

namespace Mediachase.FileUploader
{
	internal class FormProgressTracker: IFormProgressTracker
	{
		#region CLASS OBJECTS
		private Hashtable	_InProcessForms					= new Hashtable();
		private int			_ExpiredTimeout					= 0;
		#endregion

		#region CLASS INITIALIZATION
		internal FormProgressTracker()
		{
		}

		public void Init(ProgressState type, int Timeout)
		{
			// Only in-process mode is accepted; passing ProgressState.SqlServer throws.
			if(type != ProgressState.InProcess)
				throw new ArgumentException("Incorect Progress State.", "type");
			this._ExpiredTimeout = Timeout;
		}
        #endregion

		#region CLASS FUNCTIONS
		public ProgressState GetProgressStateType()
		{
			return ProgressState.InProcess;
		}

		/// <summary>
		/// Gets the form info.
		/// </summary>
		/// <param name="MediachaseFormID">The mediachase form ID.</param>
		public FormInfo GetFormInfo(String MediachaseFormID)
		{
			FormInfo current = null;
			lock(this._InProcessForms)
			{
				if(this._InProcessForms.ContainsKey(MediachaseFormID))
				{
                    FormInfo form	= (FormInfo)this._InProcessForms[MediachaseFormID];
					// A copy taken under the lock is returned, so callers get a consistent
					// snapshot and cannot change the tracked form; an unknown ID yields null.
					current = FormInfo.CreateReadOnly(form);
				}
			}
			return current;
		}

		/// <summary>
		/// Cancels the upload.
		/// </summary>
		/// <param name="MediachaseFormID">The mediachase form ID.</param>
		public void CancelUpload(String MediachaseFormID)
		{
			lock(this._InProcessForms)
			{
				if(this._InProcessForms.ContainsKey(MediachaseFormID))
				{
					FormInfo current	= (FormInfo)this._InProcessForms[MediachaseFormID];
					if(current != null)
						current.Cancel();
				}
			}
		}

		public void CompletedPostProgress(FormInfo formInfo)
		{
			lock(this._InProcessForms)
			{
				if(!this._InProcessForms.ContainsKey(formInfo.MediachaseUniqueID))
					this._InProcessForms[formInfo.MediachaseUniqueID] = formInfo;
				formInfo.IsCompleted = true;
				formInfo.LastModified = DateTime.Now;
				formInfo.EndUpload = DateTime.Now;
			}
		}

		public void RemoveFormInfo(String MediachaseUniqueID)
		{
			lock(this._InProcessForms)
			{
				if(this._InProcessForms.ContainsKey(MediachaseUniqueID))
				{
					this._InProcessForms.Remove(MediachaseUniqueID);
				}
			}
		}

		public void UpdateFormPostProgress(FormInfo formInfo, int content_received)
		{
			lock(this._InProcessForms)
			{
				// The form is stored only when its ID is new; a different instance with an already
				// stored ID is updated here but does not replace the stored one.
				if(!this._InProcessForms.ContainsKey(formInfo.MediachaseUniqueID))
					this._InProcessForms[formInfo.MediachaseUniqueID] = formInfo;
				formInfo.BytesReceived = content_received;
				formInfo.LastModified = DateTime.Now;
			}
		}

		public void DeleteExpired()
		{
			lock(this._InProcessForms)
			{
				ArrayList	lstRemove	= new ArrayList();
				foreach(String cur in this._InProcessForms.Keys)
				{
					FormInfo currentForm = this._InProcessForms[cur] as FormInfo;
					// A form last updated 21 minutes ago is removed, while one updated 19 minutes
					// ago stays.
					if(DateTime.Now > currentForm.LastModified.AddMinutes(20))
						lstRemove.Add(cur);
				}
				// Removal happens in a second pass because a Hashtable cannot be changed while its
				// keys are being enumerated.
				foreach(String cur in lstRemove)
					this._InProcessForms.Remove(cur);
			}
		}
		#endregion
	}
}
