/*
 * Holds a WebDAV lock's token, timeout and owner as plain public fields.
 */
namespace Mediachase.BusinessFoundation.Blob.WebDavServer
{
	public class Lock
	{
		public string Token ;
		public long Timeout;
		public string Owner ;
	}
}
