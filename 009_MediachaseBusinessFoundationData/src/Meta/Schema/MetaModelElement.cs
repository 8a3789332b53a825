using Mediachase.BusinessFoundation.Data.Meta.Management;
using System;

namespace Mediachase.BusinessFoundation.Data.Meta.Schema
{
	/// <summary>
	/// Model element identity that consists of set of consistently-typed identifiers.
	/// </summary>
	public class MetaModelElement
	{
		#region Consts

		/// <summary>
		/// The parent-children notation delimiter. Used to separate parts of the hierarchical keys
		/// that express knowledge by children notation - container/column belongs to container.
		/// </summary>
		public const string ParentSeparator = "/";

		/// <summary>
		/// Main notation delimiter. Used to separate model elements within the keys.
		/// </summary>
		public const string Separator = "::";

		/// <summary>
		/// Matches all value of a single notation level part of model identifier.
		/// Must be equal to a certain model element (scheme part, type, id).
		/// </summary>
		public const string SelectAll = "*";

		#endregion

		#region Fields
		string[] _parentKeys;
		string _containerId;
		string _name;
		string _fn;

		/// <summary>
		/// New elements start with every operation allowed, that is, creatable, deletable,
		/// updatable and retrievable.
		/// </summary>
		bool _creatable = true;
		bool _deletable = true;
		bool _updatable = true;
		bool _retrievable = true;
		#endregion

		#region .ctor

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModelElement"/> class.
		/// </summary>
		public MetaModelElement()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModelElement"/> class.
		/// </summary>
		/// <param name="parentKeys">The parent keys.</param>
		/// <param name="containerId">The container id.</param>
		/// <param name="name">The name.</param>
		public MetaModelElement(string[] parentKeys, string containerId, string name)
		{
			if (parentKeys == null)
				throw new ArgumentNullException("parentKeys");
			if (containerId == null)
				throw new ArgumentNullException("containerId");
			if (name == null)
				throw new ArgumentNullException("name");

			// This constructor sets Owner to "*", the SelectAll wildcard, and uses the default
			// access level.
			this.Owner = "*";
			this.AccessLevel = default(AccessLevel);

			this.ParentKeys = parentKeys;
			this.ContainerId = containerId;
			this.Name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModelElement"/> class.
		/// </summary>
		/// <param name="owner">The owner scheme.</param>
		/// <param name="level">The access level.</param>
		/// <param name="parentKeys">The parent keys.</param>
		/// <param name="containerId">The container id.</param>
		/// <param name="name">The name.</param>
		public MetaModelElement(string owner, AccessLevel level, string[] parentKeys, string containerId, string name)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			if (parentKeys == null)
				throw new ArgumentNullException("parentKeys");
			if (containerId == null)
				throw new ArgumentNullException("containerId");
			if (name == null)
				throw new ArgumentNullException("name");

			this.Owner = owner;
			this.AccessLevel = level;

			this.ParentKeys = parentKeys;
			this.ContainerId = containerId;
			this.Name = name;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaModelElement"/> class.
		/// </summary>
		/// <param name="owner">The owner.</param>
		/// <param name="level">The level.</param>
		/// <param name="parentKeys">The parent keys.</param>
		/// <param name="containerId">The container id.</param>
		/// <param name="name">The name.</param>
		/// <param name="friendlyName">Name of the friendly.</param>
		public MetaModelElement(string owner, AccessLevel level, string[] parentKeys, string containerId, string name, string friendlyName)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			if (parentKeys == null)
				throw new ArgumentNullException("parentKeys");
			if (containerId == null)
				throw new ArgumentNullException("containerId");
			if (name == null)
				throw new ArgumentNullException("name");

			this.Owner = owner;
			this.AccessLevel = level;

			this.ParentKeys = parentKeys;
			this.ContainerId = containerId;
			this.Name = name;

			this.FriendlyName = friendlyName;
		}
		#endregion

		#region Public Properties
		/// <summary>
		/// Gets or sets the parent keys.
		/// </summary>
		/// <value>The parent keys.</value>
		public string[] ParentKeys
		{
			get { return _parentKeys; }
			set { _parentKeys = value; }
		}

		/// <summary>
		/// Gets or sets the container id.
		/// </summary>
		/// <value>The container id.</value>
		public string ContainerId
		{
			get { return _containerId; }
			set { _containerId = value; }
		}

		/// <summary>
		/// Gets or sets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		/// <summary>
		/// Gets or sets the name of the friendly.
		/// </summary>
		/// <value>The name of the friendly.</value>
		public string FriendlyName
		{
			get
			{
				// An unset or empty friendly name falls back to Name.
				if (string.IsNullOrEmpty(_fn))
					return this.Name;
				return _fn;
			}
			set { _fn = value; }
		}

		/// <summary>
		/// Gets or sets the creatable.
		/// </summary>
		/// <value>The creatable.</value>
		public bool Creatable
		{
			get { return _creatable; }
			set { _creatable = value; }
		}

		/// <summary>
		/// Gets or sets the deletable.
		/// </summary>
		/// <value>The deletable.</value>
		public bool Deletable
		{
			get { return _deletable; }
			set { _deletable = value; }
		}

		/// <summary>
		/// Gets or sets the updatable.
		/// </summary>
		/// <value>The updatable.</value>
		public bool Updatable
		{
			get { return _updatable; }
			set { _updatable = value; }
		}

		/// <summary>
		/// Gets or sets the retrievable.
		/// </summary>
		/// <value>The retrievable.</value>
		public bool Retrievable
		{
			get { return _retrievable; }
			set { _retrievable = value; }
		}

		/// <summary>
		/// Gets the owner.
		/// </summary>
		/// <value>The owner.</value>
		public string Owner { get; set; }
		/// <summary>
		/// Gets the access level.
		/// </summary>
		/// <value>The access level.</value>
		public AccessLevel AccessLevel { get; set; }
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			// Produces Owner::Level::ParentKeys::ContainerId::Name, with parent keys joined by
			// "/". The default access level is written as "*". For example, owner "s", the default
			// level, keys {"a", "b"}, container "t" and name "c" give "s::*::a/b::t::c". Any null
			// part falls back to the type name.
			if (this.Owner != null && ParentKeys != null && ContainerId != null && Name != null)
				return this.Owner + MetaModelElement.Separator + (this.AccessLevel == default(AccessLevel) ? MetaModelElement.SelectAll : this.AccessLevel.ToString()) + MetaModelElement.Separator + string.Join(MetaModelElement.ParentSeparator, ParentKeys) + MetaModelElement.Separator + ContainerId + MetaModelElement.Separator + this.Name;
			return base.ToString();
		}

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
		/// <returns>
		/// 	<c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			MetaModelElement el = obj as MetaModelElement;
			if (el != null)
			{
				// Equality compares only the parent keys, ContainerId and Name. Owner and
				// AccessLevel are ignored, and ParentKeys must not be null on either side.
				if (this.ParentKeys.Length != el.ParentKeys.Length)
					return false;

				if (this.Name != el.Name)
					return false;

				if (this.ContainerId != el.ContainerId)
					return false;

				for (int i = 0; i < this.ParentKeys.Length; i++)
				{
					if (ParentKeys[i] != el.ParentKeys[i])
						return false;
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
		///   </returns>
		public override int GetHashCode()
		{
			// The hash uses only the parent keys, ContainerId and Name, the same parts that Equals compares.
			return (string.Join(MetaModelElement.ParentSeparator, this.ParentKeys ?? new string[0]) + MetaModelElement.Separator + this.ContainerId + MetaModelElement.Separator + this.Name).GetHashCode();
		}
		#endregion

		#region Public Static Methods
		/// <summary>
		/// Parses the specified MetaModeLement string representation.
		/// </summary>
		/// <param name="str">The string to parse.</param>
		/// <returns></returns>
		public static MetaModelElement Parse(string str)
		{
			MetaModelElement element;
			if (!MetaModelElement.TryParse(str, out element))
				throw new ArgumentException("Wrong string format. Should be \"[ContainerName]" + MetaModelElement.Separator + "[Name]\" format.", "str");
			return element;
		}

		/// <summary>
		/// Tries to parse the specified MetaModeLement string representation.
		/// </summary>
		/// <param name="str">The string to parse.</param>
		/// <param name="element">The element.</param>
		/// <returns><c>true</c> is parsed successfully, <c>false</c> otherwise.</returns>
		public static bool TryParse(string str, out MetaModelElement element)
		{
			element = null;
			if (string.IsNullOrEmpty(str))
				return false;

			string[] parts = str.Split(new string[] { MetaModelElement.Separator }, StringSplitOptions.None);
			// Exactly five "::"-separated parts are required, matching ToString. A name or key
			// that itself contains "::" cannot be parsed.
			if (parts.Length != 5)
				return false;


			try
			{
				// A "*" in the level part stands for the default access level, as ToString writes it.
				AccessLevel level = parts[1] == MetaModelElement.SelectAll ? default(AccessLevel) : (AccessLevel)Enum.Parse(typeof(AccessLevel), parts[1]);
				string[] pk = parts[2].Split(new string[] { MetaModelElement.ParentSeparator }, StringSplitOptions.None);
				element = new MetaModelElement(parts[0], level, pk, parts[3], parts[4]);
			}
			catch (Exception ex)
			{
				// Any failure is written to the trace and reported as false, so TryParse does not
				// throw for bad input.
				System.Diagnostics.Trace.WriteLine(ex);
				return false;
			}

			return true;
		}

		/// <summary>
		/// Creates <see cref="MetaModelElement"/> that is configured to match on all elements of a higher level.
		/// </summary>
		/// <param name="parentKeys">The parent keys.</param>
		/// <param name="containerId">The container id.</param>
		/// <returns></returns>
		/// <remarks>
		/// Esentially it selects all elements from a container with some specific parent keys in this container.
		/// Columns are an example when connection can be established through only an ancestor - container.
		/// </remarks>
		public static MetaModelElement CreateSelectAll(string[] parentKeys, string containerId)
		{
			if (parentKeys == null)
				throw new ArgumentNullException("parentKeys");
			if (containerId == null)
				throw new ArgumentNullException("containerId");

			// An empty owner and a "*" name make an element that matches every element in this
			// container under the given parent keys.
			return new MetaModelElement(string.Empty, default(AccessLevel), parentKeys, containerId, MetaModelElement.SelectAll);
		}


		/// <summary>
		/// Creates <see cref="MetaModelElement"/> that is configured to match on all elements of a higher level.
		/// </summary>
		/// <param name="parentKeys">The parent keys.</param>
		/// <param name="container">The container.</param>
		/// <returns></returns>
		/// <remarks>
		/// Esentially it selects all elements from a container with some specific parent keys in this container.
		/// Columns are an example when connection can be established through only an ancestor - container.
		/// </remarks>
		public static MetaModelElement CreateSelectAll(string[] parentKeys, SchemaContainer container)
		{
			if (parentKeys == null)
				throw new ArgumentNullException("parentKeys");
			if (container == null)
				throw new ArgumentNullException("container");

			return new MetaModelElement(string.Empty, default(AccessLevel), parentKeys, container.Id, MetaModelElement.SelectAll);
		}

		#endregion

	}

}
