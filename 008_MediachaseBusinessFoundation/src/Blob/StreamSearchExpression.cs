using System;
using System.Data;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace Mediachase.BusinessFoundation.Blob
{
	/// <summary>
	/// Represents a search expression for a stream
	/// </summary>
	public class StreamSearchExpression
	{	
		private Stream _stream;
		private string[] _patterns;
		private int _bufferSize;			
		private Encoding _encoding = Encoding.UTF8;
		private long _position;
		private bool _ended;

		/// <summary>
		/// Initializes the search to be performed
		/// </summary>
		/// <remarks>Use Check to perform the search</remarks>
		/// <param name="stream">Stream to search</param>
		/// <param name="patterns">Strings to look for in the stream</param>
		/// <param name="encoding">Encoding used to read the stream</param>
		/// <param name="bufferSize">Size in bytes of the buffer</param>
		public StreamSearchExpression(Stream stream, string[] patterns, Encoding encoding, int bufferSize)
		{					
			_stream			= stream;
			_patterns		= patterns;
			_bufferSize		= bufferSize;
			_encoding		= encoding;
		}

		/// <summary>
		/// Performs the check on the stream.
		/// </summary>
		/// <param name="patternMatched">Pattern that was matched in the stream</param>
		/// <param name="positionEnd">Position in the stream the match was found</param>
		/// <returns>True if one of the patterns are found, false if not</returns>
		public bool Check(out string patternMatched, out long positionEnd)
		{
			return Check(out patternMatched, out positionEnd, false, RegexOptions.None);
		}

		/// <summary>
		/// Checks the stream for a specific regex pattern
		/// </summary>
		/// <param name="patternMatched">Pattern that is matched</param>
		/// <param name="positionEnd">End of the buffer where the match occured</param>
		/// <param name="regExpOptions">Regex options for the method</param>
		/// <returns>True if found, false if not</returns>
		public bool Check(out string patternMatched, out long positionEnd, RegexOptions regExpOptions)
		{
			return Check(out patternMatched, out positionEnd, true, regExpOptions);
		}

		/// <summary>
		/// Runs the search from the start of the stream, one buffer at a time, and stops at the
		/// first buffer where any pattern matches. Returns false with an empty pattern and -1 when
		/// nothing matches, including for an empty stream.
		/// </summary>
		private bool Check(out string patternMatched, out long positionEnd, bool regExpUse, RegexOptions regOptions)
		{
			bool bFound = false;
			StringBuilder builder = new StringBuilder();
			patternMatched = "";
			positionEnd = -1;
		
			// A stream that cannot seek is searched from its current position.
			InitBuffer(builder);
			if (!bFound)
			{
				while (!bFound && !AtEnd())
				{
					// Get the next buffer
					MoveBuffer(builder, _bufferSize);
			
					// Check for the pattern
					if (regExpUse)
					{
						bFound = IsMatchInBuffer(builder, out patternMatched, out positionEnd, regOptions);
					}
					else
					{
						bFound = IsMatchInBuffer(builder, out patternMatched, out positionEnd);
					}
				}
			}
			return bFound;
		}

		private void InitBuffer(StringBuilder builder)
		{
			if (_stream.CanSeek)
				_stream.Seek(0, SeekOrigin.Begin);
			_position = 0;
			_ended = false;
		}

		private bool AtEnd()
		{
			return _stream.CanSeek ? _stream.Length == _stream.Position : _ended;
		}

		/// <summary>
		/// Each pass drops characters from the front of the builder, keeping at most byteCount, before
		/// appending the next block, so a match that straddles two blocks can still be found while
		/// the text is still held.
		/// </summary>
		private void MoveBuffer(StringBuilder builder, int byteCount)
		{						
			byte[] bFileBuffer;
			string sFileBuffer	= "";
			int iBytesToRead	= byteCount;
		
			// Set how much of the array we're searching in this pass
			if (builder.Length > 0)
				builder.Remove(0, Math.Max(0, builder.Length - byteCount));
		
			// Bytes we need to read are length in total of the doc is less than the
			// bytecount we've set
			if (_stream.CanSeek)
			{
			iBytesToRead = _stream.Length < byteCount ? (int) _stream.Length : byteCount;

			// Make sure we don't read past the end of the file					
			if (_stream.Position + iBytesToRead > _stream.Length)
			{
				iBytesToRead = (int) (_stream.Length - _stream.Position);
			}
			}
		
			// Get a new array
			bFileBuffer	= new byte[iBytesToRead];

			// Read into the array
			int iBytesRead = _stream.Read(bFileBuffer, 0, iBytesToRead);
			if (iBytesRead == 0)
				_ended = true;
			_position += iBytesRead;

			// Convert file data to a string
			sFileBuffer = _encoding.GetString(bFileBuffer, 0, iBytesRead);

			builder.Append(sFileBuffer);
		}

		private bool IsMatchInBuffer(StringBuilder builder, out string patternMatched, out long positionEnd, RegexOptions regOptions)
		{						
			bool found			= false;
			patternMatched		= "";
			positionEnd			= -1;

			// Look in the doc for our _pattern
			Match m;
			foreach (string pattern in _patterns)
			{
				m	= Regex.Match(builder.ToString(), pattern, regOptions);
				if (m.Success)
				{
					found = true;
					patternMatched = pattern;
					// The position is the stream offset of the builder's start plus the match
					// index plus one, giving a 1-based offset. It assumes one character per byte,
					// so it drifts when characters take several bytes.
					positionEnd	= _position - builder.Length + m.Index + 1;
					break;
				}
			}
			return found;
		}

		private bool IsMatchInBuffer(StringBuilder builder, out string patternMatched, out long positionEnd)
		{
			// Look in the doc for our _pattern
			bool found		= false;
			patternMatched	= "";
			positionEnd		= -1;
			foreach (string pattern in _patterns)
			{
				// LastIndexOf finds the last occurrence in the buffer, while the regex overload
				// finds the first.
				positionEnd	= builder.ToString().LastIndexOf(pattern);

				if (positionEnd != -1)
				{
					found = true;
					patternMatched = pattern;
					// When you get a match, you want the position in the stream from where the 
					//  beginning of this buffer is (Position - Length) + the position within this buffer
					//  that the match was found
					positionEnd	= _position - builder.Length + positionEnd + 1;
					break;
				}
			}
			return found;
		}
	}
}
