/*
 * Incrementally parses a multipart/form-data body that arrives in chunks, copying it to an output
 * memory stream. Each file part's bytes go into a temporary storage stream instead, and a
 * FileStreamTicket is written to the output in their place. ProcessParser appends each chunk to
 * the unconsumed tail and runs a Prepare, Header, Data state machine. GetNextLine and AtEndOfData
 * throw McNeedMoreDataException when a chunk ends mid-line; this unwinds to ProcessParser, which
 * keeps the tail for the next call. _lastGoodPos marks how far bytes have been written out, and
 * _pos is rewound to it on every call, so partial lines are rescanned. A part named
 * __MEDIACHASE_FORM_UNIQUEID sets the upload progress id, and Abort releases a half-written file
 * stream.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Diagnostics;
using System.Globalization;

namespace Mediachase.FileUploader.Web
{
	internal class McHttpMultipartContentDynamicParser
	{
		private string _partHeader;
		private string _partName;
		private string _partFilename;
		private Guid _partStreamUid;
		private string _partContentType;
		private Stream _partDataFileStream;

		private byte[] _boundary;
		private Encoding _encoding;

		private MemoryStream _output;
		private bool _isEndOfData;
		private byte[] _data;
		private int _length;
		private int _pos;
		/// <summary>
		/// Index in _data before which every byte has already been written to _output or to the
		/// part file; ProcessParser rewinds _pos to it, and compaction drops everything before it.
		/// </summary>
		private long _lastGoodPos;

		/// <summary>
		/// Start and length, without the CRLF, of the last line found by GetNextLine; _lineStart is
		/// -1 when no complete line was found.
		/// </summary>
		private long _lineStart = -1;
		private long _lineLength = -1;

		/// <summary>
		/// Bounds of the current part's value; a length of -1 tells ProcessParser the closing
		/// boundary has not been reached yet.
		/// </summary>
		private long _partDataStart = -1;
		private long _partDataLength = -1;
		/// <summary>
		/// Set by AtBoundaryLine on the closing boundary; AtEndOfData then reports the end even
		/// when bytes remain.
		/// </summary>
		internal bool _lastBoundaryFound;

		internal McHttpMultipartContentDynamicParser(MemoryStream output, byte[] boundary, Encoding encoding)
		{
			_output = output;
			_boundary = boundary;
			_encoding = encoding;
		}

		private void FlushData()
		{
			// Writes the consumed range from _lastGoodPos up to _pos to the output, so headers,
			// boundaries and non-file values pass through unchanged.
			_output.Write(_data, (int)_lastGoodPos, (int)(_pos - _lastGoodPos));
			_lastGoodPos = _pos;
		}

		private void FlushFileData()
		{
			if (_partFilename != null)
			{
				int lineSkipBytes = 0;

				// A CRLF ending the line may be the delimiter before the next boundary, so it is
				// held back with _lastGoodPos left on the CR; the two bytes go out with the next
				// line if that line is not a boundary.
				if (_pos > 1 && _data[_pos - 1] == 0xa && _data[_pos - 2] == 0xd)
					lineSkipBytes = 2;

				int bytesToWrite = (int)(_pos - _lastGoodPos - lineSkipBytes);

				if (bytesToWrite > 0)
				{
					if (this._partDataFileStream != null)
					{
						this._partDataFileStream.Write(_data, (int)_lastGoodPos, bytesToWrite);
					}
					else
					{
						// Without a temp storage provider, file bytes go into the output like any
						// other part data.
						_output.Write(_data, (int)_lastGoodPos, bytesToWrite);
					}

					_lastGoodPos = _pos - lineSkipBytes;
				}
			}
		}



		internal void ProcessParser(byte[] data, int length, bool bFinalStep)
		{
			_isEndOfData = bFinalStep;

			// First chunk, or compaction consumed everything, so a fresh buffer is started.
			if (_data == null)
			{
				_data = new byte[length];
				Buffer.BlockCopy(data, 0, _data, 0, length);
				_pos = 0;
				_lastGoodPos = 0;
			}
			else
			{
				// Otherwise the chunk is appended to the unconsumed tail kept by the previous
				// call.
				byte[] tmpData = new byte[_data.Length + length];
				Buffer.BlockCopy(_data, 0, tmpData, 0, _data.Length);
				Buffer.BlockCopy(data, 0, tmpData, _data.Length, length); // append new data
				_data = tmpData;

				//reset current _pos
				_pos = (int)_lastGoodPos;
			}

			_length = _data.Length;


			try
			{
				while (!AtEndOfData())
				{
					switch (_dataParserStep)
					{
						case DataParserStep.Prepare: // Read lines until boundary reached
							// Preamble lines before the first boundary are copied to the output
							// unchanged.
							while (GetNextLine() && !AtBoundaryLine())
							{
								FlushData();
							}

							if (AtEndOfData())
								return;

							this._dataParserStep = DataParserStep.Header;
							continue;

						case DataParserStep.Header:
							this.ParsePartHeaders();
							FlushData();
							// Set before asking for more data, so a chunk that ends right after the
							// headers goes on with the part's data.
							this._dataParserStep = DataParserStep.Data;

							if (AtEndOfData()) // need to ask for more data
								return;

							continue;

						case DataParserStep.Data:
							this.ParsePartData();

							if (_partDataLength == -1)
								return; // need to ask for more data

							// For a file part, _lastGoodPos now sits on the CRLF before the
							// boundary, so this writes only the delimiter and boundary line; for
							// other parts it writes the value too.
							FlushData();

							// See if this part is the progress uid indicator
							if (this._partName == "__MEDIACHASE_FORM_UNIQUEID")
							{
								// The part's value is decoded as a GUID; a malformed value is only
								// traced, and parsing continues.
								string sGuid = _encoding.GetString(_data, (int)_partDataStart, (int)_partDataLength);
								try
								{
									this.ProgressUid = new Guid(sGuid);
									// Update context
									FileUploaderContext.Current.ProgressUid = this.ProgressUid;

									if (UploadProgress.Enabled)
									{
										UploadProgressInfo info = new UploadProgressInfo(this.ProgressUid, this.BytesTotal);
										UploadProgress.Provider.Update(info);
									}
								}
								catch (Exception ex)
								{
									System.Diagnostics.Trace.WriteLine(ex);
								}
							}

							_dataParserStep = DataParserStep.Header;
							break;
					}
				}

				if (_isEndOfData)
				{
					// On the final chunk, any bytes after the closing boundary or still unwritten
					// are copied to the output.
					_output.Write(_data, (int)_lastGoodPos, (int)(_length - _lastGoodPos));
				}
			}
			catch (McNeedMoreDataException)
			{
				// Compaction drops the already written prefix so that _data holds only the tail,
				// and positions become relative to it; this is why _lastGoodPos is reset to 0 and
				// _pos is rewound to it next call.
				if (!_isEndOfData && _lastGoodPos != 0)
				{
					if (_data.Length == _lastGoodPos)
					{
						_data = null;
					}
					else
					{
						byte[] newData = new byte[_data.Length - _lastGoodPos];
						Buffer.BlockCopy(_data, (int)(_lastGoodPos), newData, 0, (int)(_data.Length - _lastGoodPos));
						_data = newData;
						_lastGoodPos = 0;
					}
				}
			}
		}

		private void TryNeedMoreData()
		{
			if (!_isEndOfData)
				throw new McNeedMoreDataException();
		}

		/// <summary>
		/// Returns whether parsing should stop: with bytes left, only after the closing boundary.
		/// With none left, it throws for more data, unless this is the final chunk, where it
		/// returns true.
		/// </summary>
		private bool AtEndOfData()
		{
			if (_pos < _length)
				return _lastBoundaryFound;

			TryNeedMoreData();
			return true;
		}


		/// <summary>
		/// Scans from _pos for the next CRLF. For the bytes a, b, CR, LF starting at 0, the LF is
		/// at 3, giving _lineStart 0, _lineLength 3-0-1 = 2 and _pos 4. Without a CRLF it throws
		/// for more data, or returns false on the final chunk.
		/// </summary>
		private bool GetNextLine()
		{
			int startData = _pos;
			_lineStart = -1;

			bool eof = false;
			while (_pos < _length)
			{
				if (_data[_pos] == 0xa)
				{
					if (_pos >= 1 && _data[_pos - 1] == 0xd)
					{
						eof = true;
						_lineStart = startData;
						_lineLength = _pos - startData - 1;
						_pos++;
						break;
					}
				}
				_pos++;
			}

			if (!eof)
				TryNeedMoreData();

			return (_lineStart >= 0);
		}


		/// <summary>
		/// Finds name=" after pos and returns the text up to the next quote; gives null when the
		/// attribute or its closing quote is missing, and an empty string for empty quotes.
		/// </summary>
		private string ExtractValueFromContentDispositionHeader(string l, int pos, string name)
		{
			string pattern = name + "=\"";
			int index = l.IndexOf(pattern, pos);
			if (index < 0)
				return null;

			index += pattern.Length;
			int endIndex = l.IndexOf('"', index);
			if (endIndex < 0)
				return null;

			if (endIndex == index)
				return "";

			return l.Substring(index, endIndex - index);
		}


		//  Content-Disposition: form-data; name="Field2"; filename="c:\test.txt" 
		//  Content-Type: text/plain

		// Core logic to parse input stream
		private void ParsePartHeaders()
		{
			// Part state is reset so that values of the previous part never carry over.
			_partHeader = null;
			_partName = null;
			_partFilename = null;
			_partContentType = null;
			_partStreamUid = Guid.Empty;

			while (GetNextLine())
			{
				// empty means end of headers
				if (_lineLength <= 0)
					return;

				_partHeader = _encoding.GetString(_data, (int)_lineStart, (int)_lineLength);
				string headerString = _partHeader;
				int colon = headerString.IndexOf(':');

				if (colon >= 0)
				{
					string headerName = headerString.Substring(0, colon);
					if (String.Compare(headerName, "Content-Disposition", true, CultureInfo.InvariantCulture) == 0)
					{
						_partName = ExtractValueFromContentDispositionHeader(headerString, colon + 1, "name");
						_partFilename = ExtractValueFromContentDispositionHeader(headerString, colon + 1, "filename");

						if (_partFilename != null)
						{
							// Only the last path segment of the client's file name is kept, so on
							// Windows c:\test.txt becomes test.txt.
							_partFilename = Path.GetFileName(_partFilename);

							if (HasProgressUid && UploadProgress.Enabled)
							{
								UploadProgressInfo info = UploadProgress.Provider.GetInfo(this.ProgressUid);
								info.CurrentFileName = _partFilename;
								info.LastModified = DateTime.Now;
								UploadProgress.Provider.Update(info);
							}
						}
					}
					else if (
						String.Compare(headerName, "Content-Type", true, CultureInfo.InvariantCulture) == 0)
					{
						// Text after the colon, trimmed; it is passed to CreateStream when the
						// part's file stream is opened.
						_partContentType = headerString.Substring(colon + 1).Trim();
					}
				}
			}
		}


		// Check if the current line is equal to the expected boundary marker
		private bool AtBoundaryLine()
		{
			// With boundary --abc (5 bytes), the line --abc passes as a separator, and the line
			// --abc-- (7 bytes) passes as the end of the body.
			int boundaryLength = _boundary.Length;

			// accepts both standard format and optional '--' suffix for ending boundary
			if (_lineLength != boundaryLength && _lineLength != boundaryLength + 2)
				return false;

			if ((_lineStart + boundaryLength) >= _length)
				TryNeedMoreData();

			for (int i = 0; i < boundaryLength; i++)
			{
				if (_data[_lineStart + i] != _boundary[i])
					return false;
			}

			if (_lineLength == boundaryLength)
				return true; // standard

			// only accept '--' if the last boundary
			if (_data[_lineStart + boundaryLength] != '-' || _data[_lineStart + boundaryLength + 1] != '-')
				return false;

			_lastBoundaryFound = true;

			return true;
		}


		/// <summary>
		/// Reads the current part's value line by line until a boundary line; for file parts, each
		/// non-boundary line is written out by FlushFileData instead of being kept until the
		/// boundary.
		/// </summary>
		private void ParsePartData()
		{
			bool isFilePart = (_partFilename != null);

			// init part file storage
			if (isFilePart && FileUploaderContext.Current.TempFileStorageProvider != null)
			{
				if (this._partDataFileStream == null)
				{
					//Get uniqe guid for stream
					Guid streamUid;
					// The storage stream is created on the first call for a file part. Its uid
					// goes into a ticket written to the output where the file content would be,
					// and Internal sessions also register the open stream in the context.
					this._partDataFileStream = FileUploaderContext.Current.TempFileStorageProvider.CreateStream(FileUploaderContext.Current.SessionUid, _partFilename,
						this._partContentType, out streamUid);
					this._partStreamUid = streamUid;

					FileStreamTicket ticket = new FileStreamTicket(this._partStreamUid);
					byte[] ticketData = ticket.ToByteArray();
					this._output.Write(ticketData, 0, ticketData.Length);

					if (FileUploaderContext.Current.SessionType == FileUploaderSessionType.Internal)
					{
						FileUploaderContext.Current.OpenStreams.Add(new OpenStreamInfo(this._partDataFileStream, this._partStreamUid));
					}
				}
			}

			_partDataStart = _pos;
			_partDataLength = -1;

			try
			{
				while (GetNextLine())
				{
					if (AtBoundaryLine())
					{
						// trim off newline characters that come before the boundary
						long finish = _lineStart - 1;
						if (finish >= 0 && _data[finish] == 0xa)
							finish--;
						if (finish >= 0 && _data[finish] == 0xd)
							finish--;

						// Counts from _lastGoodPos to the last byte before the CRLF; for a text
						// value at 100..104, CR at 105, LF at 106 and boundary at 107, finish
						// steps back to 104 and the length is 5.
						_partDataLength = (finish - _lastGoodPos + 1);

						if (isFilePart)
						{
							// finish off with file part
							if (this._partDataFileStream != null)
							{
								this._partDataFileStream.Flush();
								this._partDataFileStream.Close();
								this._partDataFileStream = null;

								// CompleteStream is called only after the stream is flushed and
								// closed.
								FileUploaderContext.Current.TempFileStorageProvider.CompleteStream(this._partStreamUid);
							}

							// Moves _lastGoodPos to the CRLF, so the following FlushData writes
							// only the delimiter and boundary, not file bytes a second time.
							_lastGoodPos = finish + 1;
						}

						return; // ********* back to loop
					}

					if (isFilePart)
					{
						FlushFileData();
					}
				}
			}
			catch (McNeedMoreDataException)
			{
				// When a chunk ends mid-line, the partial line is flushed to the file unless its
				// tail could still become the CRLF and boundary; in that case it stays in _data
				// until the next chunk decides. Rethrowing lets ProcessParser compact the buffer.
				if (isFilePart && !ItCanBePartOfBoundary())
				{
					FlushFileData();
				}

				throw;
			}
		}

		/// <summary>
		/// True when the unwritten tail starts with CRLF and is no longer than CRLF, boundary, '--'
		/// and CRLF (boundary length plus 6), or when the last scanned byte is a CR that may begin
		/// a CRLF.
		/// </summary>
		private bool ItCanBePartOfBoundary()
		{
			// we need to be sure that this is complete line
			// if not we wait for more data
			/*
			0 13 _lastGoodPos
			1 10
			2 45 nextboundary  
			...
			...
			iLen
			*/
			if (_length > (_lastGoodPos + 1) && _data[_lastGoodPos] == 13 && _data[_lastGoodPos + 1] == 10
				&& (_length - _lastGoodPos) <= (2 + _boundary.Length + 2 + 2)
				)
				return true;

			//we need another 0xd to be sure 
			if ((this._data[this._pos - 1] == 13))
				return true;

			return false;
		}

		// data parsing

		internal enum DataParserStep
		{
			Prepare = 1,
			Header = 2,
			Data = 3
		}

		internal bool HasProgressUid
		{
			get { return !(ProgressUid == Guid.Empty); }
		}

		private Guid _progressUid = Guid.Empty;
		internal Guid ProgressUid
		{
			get { return _progressUid; }
			set { _progressUid = value; }
		}

		private DataParserStep _dataParserStep = DataParserStep.Prepare;

		private int _bytesTotal = 0;
		/// <summary>
		/// Total byte count passed to UploadProgressInfo when the progress id part is read; this
		/// class never sets it itself.
		/// </summary>
		public int BytesTotal
		{
			get { return _bytesTotal; }
			set { _bytesTotal = value; }
		}

		/// <summary>
		/// Closes and releases the storage stream of an unfinished file part; does nothing when no
		/// part stream is open.
		/// </summary>
		internal void Abort()
		{
			if (this._partDataFileStream != null)
			{
				this._partDataFileStream.Close();
				FileUploaderContext.Current.TempFileStorageProvider.ReleaseStream(this._partStreamUid);
				this._partDataFileStream = null; // not to close it again on Dispose
			}
		}
	}
}
