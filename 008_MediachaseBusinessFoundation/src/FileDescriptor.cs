using System;
using System.IO;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// A file found by a <see cref="FileProvider"/>.
	/// </summary>
	public class FileDescriptor
	{
		private string _filePath;

		/// <summary>
		/// Initializes a new instance of the <see cref="FileDescriptor"/> class.
		/// </summary>
		/// <param name="filePath">The physical path of the file.</param>
		public FileDescriptor(string filePath)
		{
			if (filePath == null)
				throw new ArgumentNullException("filePath");

			_filePath = filePath;
		}

		/// <summary>
		/// Gets the physical path of the file.
		/// </summary>
		/// <value>The file path.</value>
		public string FilePath
		{
			get { return _filePath; }
		}

		/// <summary>
		/// Gets the file name without its extension, e.g. "Task.MyOpen" for "c:\Filters\Task.MyOpen.xml".
		/// </summary>
		/// <value>The file name without extension.</value>
		public string FileNameWithoutExtension
		{
			get { return Path.GetFileNameWithoutExtension(_filePath); }
		}
	}
}
