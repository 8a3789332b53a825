namespace Mediachase.BusinessFoundation.Core
{
	/// <summary>
	/// Description of a path
	/// For example:
	/// Name: Metadata task
	/// Path: test/xx.aspx
	/// Key: md{0}
	/// </summary>
	public class ResolvedPath
	{
		/// <summary>
		/// Key holds a format string, for example md{0}, and is left null when the parameterless
		/// constructor is used.
		/// </summary>
		string _keyFormat;
		/// <summary>
		/// Name and Path start as empty strings so reading them before assignment does not give
		/// null.
		/// </summary>
		string _name = string.Empty;
		string _path = string.Empty;

		/// <summary>
		/// Initializes a new instance of the <see cref="ResolvedPath"/> class.
		/// </summary>
		public ResolvedPath()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ResolvedPath"/> class.
		/// </summary>
		/// <param name="Name">The name.</param>
		/// <param name="Path">The PATH.</param>
		/// <param name="Key">The key.</param>
		public ResolvedPath(string Name, string Path, string Key)
		{
			// Goes through the setters, so a null argument replaces the empty-string default.
			this.Name = Name;
			this.Path = Path;
			this.Key = Key;
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// Gets or sets the path.
		/// </summary>
		/// <value>The path.</value>
		public string Path
		{
			get
			{
				return _path;
			}
			set
			{
				_path = value;
			}
		}

		/// <summary>
		/// Gets or sets the key.
		/// </summary>
		/// <value>The key.</value>
		public string Key
		{
			get
			{
				return _keyFormat;
			}
			set
			{
				_keyFormat = value;
			}
		}
	}
}
