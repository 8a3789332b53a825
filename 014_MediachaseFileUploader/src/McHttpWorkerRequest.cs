using System;
using System.Web;

namespace Mediachase.FileUploader
{
	/// <summary>
	/// Wraps the host's worker request and serves the rebuilt request body (file parts replaced by
	/// tickets) as the whole, preloaded entity body; everything else is passed to the wrapped request.
	/// </summary>
	internal class McHttpWorkerRequest : HttpWorkerRequest
	{
		private readonly HttpWorkerRequest _request;
		private readonly byte[] _body;

		/// <summary>
		/// Initializes a new instance of the <see cref="McHttpWorkerRequest"/> class.
		/// </summary>
		/// <param name="request">The host's worker request.</param>
		/// <param name="body">The request body to serve.</param>
		public McHttpWorkerRequest(HttpWorkerRequest request, byte[] body)
		{
			_request = request;
			_body = body;
		}

		#region Entity body
		public override byte[] GetPreloadedEntityBody() { return _body; }
		public override int GetPreloadedEntityBody(byte[] buffer, int offset)
		{
			Buffer.BlockCopy(_body, 0, buffer, offset, _body.Length);
			return _body.Length;
		}
		public override int GetPreloadedEntityBodyLength() { return _body.Length; }
		public override int GetTotalEntityBodyLength() { return _body.Length; }
		public override bool IsEntireEntityBodyIsPreloaded() { return true; }
		public override int ReadEntityBody(byte[] buffer, int size) { return 0; }
		public override int ReadEntityBody(byte[] buffer, int offset, int size) { return 0; }

		public override string GetKnownRequestHeader(int index)
		{
			if (index == HttpWorkerRequest.HeaderContentLength)
				return _body.Length.ToString();
			return _request.GetKnownRequestHeader(index);
		}
		#endregion

		#region Passed to the wrapped request
		public override string GetUriPath() { return _request.GetUriPath(); }
		public override string GetQueryString() { return _request.GetQueryString(); }
		public override byte[] GetQueryStringRawBytes() { return _request.GetQueryStringRawBytes(); }
		public override string GetRawUrl() { return _request.GetRawUrl(); }
		public override string GetHttpVerbName() { return _request.GetHttpVerbName(); }
		public override string GetHttpVersion() { return _request.GetHttpVersion(); }
		public override string GetRemoteAddress() { return _request.GetRemoteAddress(); }
		public override int GetRemotePort() { return _request.GetRemotePort(); }
		public override string GetRemoteName() { return _request.GetRemoteName(); }
		public override string GetLocalAddress() { return _request.GetLocalAddress(); }
		public override int GetLocalPort() { return _request.GetLocalPort(); }
		public override string GetServerName() { return _request.GetServerName(); }
		public override string GetProtocol() { return _request.GetProtocol(); }
		public override bool IsSecure() { return _request.IsSecure(); }
		public override string GetFilePath() { return _request.GetFilePath(); }
		public override string GetFilePathTranslated() { return _request.GetFilePathTranslated(); }
		public override string GetPathInfo() { return _request.GetPathInfo(); }
		public override string GetAppPath() { return _request.GetAppPath(); }
		public override string GetAppPathTranslated() { return _request.GetAppPathTranslated(); }
		public override string MapPath(string virtualPath) { return _request.MapPath(virtualPath); }
		public override string GetServerVariable(string name) { return _request.GetServerVariable(name); }
		public override string GetUnknownRequestHeader(string name) { return _request.GetUnknownRequestHeader(name); }
		public override string[][] GetUnknownRequestHeaders() { return _request.GetUnknownRequestHeaders(); }
		public override bool IsClientConnected() { return _request.IsClientConnected(); }
		public override bool HeadersSent() { return _request.HeadersSent(); }
		public override void CloseConnection() { _request.CloseConnection(); }
		public override void SendStatus(int statusCode, string statusDescription) { _request.SendStatus(statusCode, statusDescription); }
		public override void SendKnownResponseHeader(int index, string value) { _request.SendKnownResponseHeader(index, value); }
		public override void SendUnknownResponseHeader(string name, string value) { _request.SendUnknownResponseHeader(name, value); }
		public override void SendCalculatedContentLength(int contentLength) { _request.SendCalculatedContentLength(contentLength); }
		public override void SendResponseFromMemory(byte[] data, int length) { _request.SendResponseFromMemory(data, length); }
		public override void SendResponseFromFile(string filename, long offset, long length) { _request.SendResponseFromFile(filename, offset, length); }
		public override void SendResponseFromFile(IntPtr handle, long offset, long length) { _request.SendResponseFromFile(handle, offset, length); }
		public override void FlushResponse(bool finalFlush) { _request.FlushResponse(finalFlush); }
		public override void EndOfRequest() { _request.EndOfRequest(); }
		public override void SetEndOfSendNotification(EndOfSendNotification callback, object extraData) { _request.SetEndOfSendNotification(callback, extraData); }
		#endregion
	}
}
