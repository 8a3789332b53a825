using System;
using System.Collections.Generic;
using System.IO;

namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	/// <summary>
	/// The blob a WebDAV request addresses through its ticket, with the locks taken on blobs.
	/// </summary>
	public class Resource
	{
		private static Dictionary<string, Lock> _locks = new Dictionary<string, Lock>();

		private BlobStorageProvider _provider;
		private BlobInfo _info;

		/// <summary>
		/// Finds the blob of the ticket; an unknown ticket, provider or blob gives 404.
		/// </summary>
		public Resource(string ticket)
		{
			WebDavTicket webDavTicket = WebDavTicket.Parse(ticket);
			if (webDavTicket == null)
				throw new WebDavServerException(404, "Not Found");

			BlobStorage.RaiseAuthenticateEvent(webDavTicket.AuthKey);

			_provider = BlobStorage.Providers[webDavTicket.Provider];
			if (_provider != null)
				_info = _provider.GetInfo(webDavTicket.Uid);
			if (_info == null)
				throw new WebDavServerException(404, "Not Found");
		}

		public string FileName
		{
			get { return _info.FileName; }
		}

		public string ContentType
		{
			get { return _info.ContentType; }
		}

		public long ContentLength
		{
			get { return _info.ContentSize; }
		}

		public DateTime Modified
		{
			get { return _info.Created; }
		}

		/// <summary>
		/// Opens the blob for reading.
		/// </summary>
		public Stream OpenRead()
		{
			return _provider.ReadStream(_info);
		}

		/// <summary>
		/// Replaces the content of the blob with the stream.
		/// </summary>
		public void SaveFromStream(Stream input)
		{
			BlobInfo newInfo = (BlobInfo)_info.Clone();
			newInfo.Created = DateTime.Now;
			BlobStorage.RaiseCommitingEvent(newInfo, _info);

			long size = 0;
			using (Stream output = _provider.CreateStream(newInfo))
			{
				byte[] buffer = new byte[64 * 1024];
				int count;
				while ((count = input.Read(buffer, 0, buffer.Length)) > 0)
				{
					output.Write(buffer, 0, count);
					size += count;
				}
			}
			newInfo.ContentSize = size;

			_provider.StreamCommited(newInfo, _info);
			BlobStorage.RaiseCommitedEvent(newInfo, _info);
			_info = newInfo;
		}

		/// <summary>
		/// Takes a new lock for the owner.
		/// </summary>
		public Lock AddLock(string owner, long timeout)
		{
			Lock newLock = new Lock();
			newLock.Token = "opaquelocktoken:" + Guid.NewGuid().ToString();
			newLock.Owner = owner;
			newLock.Timeout = timeout;
			lock (_locks)
			{
				_locks[newLock.Token] = newLock;
			}
			return newLock;
		}

		/// <summary>
		/// Releases the lock with the token; an unknown token gives 409.
		/// </summary>
		public static void Unlock(string lockToken)
		{
			lock (_locks)
			{
				if (!_locks.Remove(lockToken))
					throw new WebDavServerException(409, "Conflict");
			}
		}
	}
}
