using System;
using System.Collections.Generic;
using System.Text;
using System.Transactions;
using System.Xml.Serialization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	/// <summary>
	/// Represents a MatFieldMap - collection of MetaFieldMapElements or connection between two MetaClasses
	/// </summary>
	[Serializable]
	public class MetaFieldMap
	{
		#region Fields
		/// <summary>
		/// Links a source MetaClass to a destination MetaClass through a chain of reference fields,
		/// with element pairs mapping fields between them.
		/// </summary>
		private MetaClass _srcMetaClass;
		private MetaClass _destMetaClass;
		private string _name;
		private Collection<MetaField> _references = new Collection<MetaField>();
		private MetaFieldMapElementCollection _elements = new MetaFieldMapElementCollection();
		#endregion

		#region Ctors
		/// <summary>
		/// Initializes a new instance of the <see cref="MetaFieldMap"/> class with connection between two metaClasses via set of references
		/// </summary>
		/// <param name="name">The name.</param>
		/// <param name="srcMetaClass">The SRC meta class.</param>
		/// <param name="destMetaClass">Thedest meta class.</param>
		/// <param name="references">The references.</param>
		public MetaFieldMap(string name, MetaClass srcMetaClass, MetaClass destMetaClass, params MetaField[] references)
		{
			Name = name;
			SourceMetaClass = srcMetaClass;
			DestinationMetaClass = destMetaClass;
			// A null params array is allowed and leaves References empty.
			if (references != null)
				References.AddRange(references);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MetaFieldMap"/> class.
		/// </summary>
		public MetaFieldMap()
		{
		}
		#endregion

		#region Properties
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
		/// Gets or sets the source meta class.
		/// </summary>
		/// <value>The source meta class.</value>
		public MetaClass SourceMetaClass
		{
			get { return _srcMetaClass; }
			set { _srcMetaClass = value; }
		}

		/// <summary>
		/// Gets or sets the destination meta class.
		/// </summary>
		/// <value>The destination meta class.</value>
		public MetaClass DestinationMetaClass
		{
			get { return _destMetaClass; }
			set { _destMetaClass = value; }
		}

		/// <summary>
		/// Gets or sets the references.
		/// </summary>
		/// <value>The references.</value>
		public Collection<MetaField> References
		{
			get { return _references; }	
			set { _references = value; }
		}

		/// <summary>
		/// Gets or sets the elements.
		/// </summary>
		/// <value>The elements.</value>
		public MetaFieldMapElementCollection Elements
		{
			get { return _elements; }
			set { _elements = value; }
		}
		#endregion

		#region Methods
		/// <summary>
		/// Creates the element.
		/// </summary>
		/// <param name="srcMetaFieldName">Name of the SRC meta-field.</param>
		/// <param name="destMetaFieldName">Name of the dest meta-field.</param>
		/// <returns>instance of crteated <see cref="MetaFieldMapElement"/></returns>
		public MetaFieldMapElement CreateElement(string srcMetaFieldName, string destMetaFieldName)
		{
			if (srcMetaFieldName == null)
				throw new ArgumentNullException("srcMetaFieldName");

			if (destMetaFieldName == null)
				throw new ArgumentNullException("destMetaFieldName");

			// An unknown field name gives null from the indexer, so the overload below throws
			// ArgumentNullException.
			return CreateElement(SourceMetaClass.Fields[srcMetaFieldName], DestinationMetaClass.Fields[destMetaFieldName]);
		}

		/// <summary>
		/// Creates the element.
		/// </summary>
		/// <param name="srcMetaField">The SRC meta field.</param>
		/// <param name="destMetaField">The dest meta field.</param>
		/// <returns>instance of crteated <see cref="MetaFieldMapElement"/></returns>
		public MetaFieldMapElement CreateElement(MetaField srcMetaField, MetaField destMetaField)
		{
			if (srcMetaField == null)
				throw new ArgumentNullException("srcMetaField");

			if (destMetaField == null)
				throw new ArgumentNullException("destMetaField");

			// Each field must belong to its side of the map. This compares references, so a copy
			// of the class does not match.
			if (srcMetaField.MetaClass != SourceMetaClass)
				throw new ArgumentOutOfRangeException("MetaClass", "Wrong srcMetaField");

			if (destMetaField.MetaClass != DestinationMetaClass)
				throw new ArgumentOutOfRangeException("destMetaField", "Wrong destMetaField");

			MetaFieldMapElement ret = new MetaFieldMapElement(srcMetaField, destMetaField);

			// The change is made inside its own edit scope so that it is saved at once. If
			// SaveChanges is not reached, disposing the scope ends the edit without saving.
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				Elements.Add(ret);

				editScope.SaveChanges();
			}

			return ret;
		}

		public void DeleteElemet(MetaFieldMapElement element)
		{
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				Elements.Remove(element);
				editScope.SaveChanges();
			}
		}

		public void DeleteElemet(int index)
		{
			using (MetaClassManagerEditScope editScope = DataContext.Current.MetaModel.BeginEdit())
			{
				Elements.RemoveAt(index);
				editScope.SaveChanges();
			}
		}
		#endregion

        #region FindAllAvailableReferences
		/// <summary>
        /// Finds all available references from source to destination meta classes.
		/// </summary>
		/// <param name="srcMetaClassName">Name of the SRC meta class.</param>
		/// <param name="destMetaClassName">Name of the dest meta class.</param>
		/// <returns>A list of reference combination arrays from source to destination</returns>
		public static List<MetaField[]> FindAllAvailableReferences(string srcMetaClassName, string destMetaClassName)
		{
			if (srcMetaClassName == null)
				throw new ArgumentNullException("srcMetaClassName");

			if (destMetaClassName == null)
				throw new ArgumentNullException("destMetaClassName");

            return FindAllAvailableReferences(DataContext.Current.GetMetaClass(srcMetaClassName), DataContext.Current.GetMetaClass(destMetaClassName));
		}

		/// <summary>
		/// Finds all available references from source to destination meta classes.
		/// </summary>
		/// <param name="srcMetaClass">The SRC meta class.</param>
		/// <param name="destMetaClass">The dest meta class.</param>
		/// <returns>A list of reference combination arrays from source to destination</returns>
		public static List<MetaField[]> FindAllAvailableReferences(MetaClass srcMetaClass, MetaClass destMetaClass)
		{
			if (srcMetaClass == null)
				throw new ArgumentNullException("srcMetaClass");

			if (destMetaClass == null)
				throw new ArgumentNullException("destMetaClass");

			List<MetaField[]> foundItems = new List<MetaField[]>();
            InnerFindAllAvailableReferencesTo(srcMetaClass, destMetaClass, new List<MetaField>(), foundItems);
			return foundItems;
		}

        /// <summary>
        /// A depth-first walk over reference fields. path holds the current chain, and each
        /// complete chain to the destination is copied into foundItems.
        /// </summary>
        private static void InnerFindAllAvailableReferencesTo(MetaClass srcMetaClass, MetaClass destMetaClass, List<MetaField> path, List<MetaField[]> foundItems)
		{
            foreach (MetaField ma in srcMetaClass.FindReferencesTo())
			{
				path.Add(ma);
				MetaClass refClass = ma.ReferenceToMetaClass;
				// The walk stops at the destination, so a path never passes through it to reach
				// longer routes.
				if (refClass == destMetaClass)
				{
					foundItems.Add(path.ToArray());
				}
				else
				{
					// Classes already reached on this path are skipped. This prevents infinite
					// recursion on cyclic references, but the source class itself is not checked.
					if (!DetectRecursion(path.GetRange(0, path.Count - 1), refClass))
					{
                        InnerFindAllAvailableReferencesTo(refClass, destMetaClass, path, foundItems);
					}
				}
				// Backtracking: the field is removed so that the next sibling starts from the same
				// prefix.
				path.RemoveAt(path.Count - 1);
			}
		}

		private static bool DetectRecursion(List<MetaField> path, MetaClass metaClass)
		{
			foreach (MetaField ma in path)
			{
				if (ma.ReferenceToMetaClass == metaClass)
					return true;
			}
			return false;
		}
        #endregion

        public override string ToString()
        {
            // Produces a name such as "Src-Ref1-Ref2-Dest", with References in order between the
            // two classes.
            if (this.SourceMetaClass != null && this.DestinationMetaClass != null && this.References != null) {
                StringBuilder name = new StringBuilder();
                name.Append(SourceMetaClass.ToString());
                name.Append('-');
                foreach (MetaField cf in this.References)
                {
                    name.Append(cf.ToString());
                    name.Append('-');
                }
                name.Append(DestinationMetaClass.ToString());
                return name.ToString();
            }
            return base.ToString();
        }

	}
}
