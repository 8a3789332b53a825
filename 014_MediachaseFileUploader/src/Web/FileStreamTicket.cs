/*
 * Represents a GUID-based ticket, written as ASCII text made of the Header constant, a colon and
 * the GUID, and parsed back from a string or a byte buffer.
 */
using System;
using System.Text;

namespace Mediachase.FileUploader.Web
{
	public class FileStreamTicket
	{
		private Guid _guid;
		private const string Separator = ":";
		private const string Header = "Mediachase.FileUploader.McHttpModule";
		private static int _ticketBufferSize;

		public FileStreamTicket()
		{
			_guid = Guid.NewGuid();
		}

		public FileStreamTicket(Guid uid)
		{
			_guid = uid;
		}

		public Guid Uid
		{
			get { return _guid; }
		}

		public override string ToString()
		{
			return String.Format("{0}{1}{2}", Header, Separator, Uid.ToString());
		}

		public byte[] ToByteArray()
		{
			return Encoding.ASCII.GetBytes(ToString());
		}

		public static int TicketBufferSize
		{
			get
			{
				// Every ticket encodes to the same length, because the header is constant and the
				// default GUID text is always 36 characters. The length is therefore computed once
				// from a sample ticket, under double-checked locking.
				if (FileStreamTicket._ticketBufferSize == 0)
				{
					lock (typeof(FileStreamTicket))
					{
						if (FileStreamTicket._ticketBufferSize == 0)
						{
							FileStreamTicket._ticketBufferSize = (new FileStreamTicket()).ToByteArray().Length;
						}
					}
				}
				return FileStreamTicket._ticketBufferSize;
			}
		}

		public static bool TryParse(String Str, out FileStreamTicket RetVal)
		{
			RetVal = null;

			try
			{
				RetVal = Parse(Str);
				return true;
			}
			catch
			{
				// Any failure yields false with RetVal left null: null input, a missing separator
				// or malformed GUID text.
				return false;
			}
		}

		public static bool TryParse(Byte[] Buffer, out FileStreamTicket RetVal)
		{
			RetVal = null;

			try
			{
				return TryParse(Encoding.ASCII.GetString(Buffer), out RetVal);
			}
			catch
			{
				return false;
			}
		}

		public static FileStreamTicket Parse(String Str)
		{
			if (Str == null)
			{
				throw new ArgumentNullException("Str");
			}
			int separatorIndex = Str.IndexOf(Separator);
			if (separatorIndex == -1)
			{
				throw new ArgumentException("Wrong Ticket string.", "Str");
			}
			// Everything after the first colon is read as the GUID, and the text before it is
			// never compared with Header.
			string guidStr = Str.Substring(separatorIndex + Separator.Length);
			return new FileStreamTicket(new Guid(guidStr));
		}

		public static FileStreamTicket Parse(Byte[] Buffer)
		{
			if (Buffer == null)
			{
				throw new ArgumentNullException("Buffer");
			}
			return Parse(Encoding.ASCII.GetString(Buffer));
		}
	}
}
