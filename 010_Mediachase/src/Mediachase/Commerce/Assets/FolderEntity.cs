using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.Commerce.Assets
{
	/// <summary>
	/// Folder entity in the "Folder" meta class; its place in the tree is kept as a dotted outline
	/// number of ancestor ids, e.g. "3.17.42" for folder 42 under 17 under root 3.
	/// </summary>
	public class FolderEntity : EntityObject
	{
		#region Constants
		public const string ClassName = "Folder";
		public const string PrimaryKeyName = "PrimaryKeyId"; // Custom key. Filter using this name instead of class name

		public const string FieldCreated = "Created";
		public const string FieldModified = "Modified";
		public const string FieldCreatorId = "CreatorId";
		public const string FieldModifierId = "ModifierId";
		public const string FieldName = "Name";
		public const string FieldOutlineLevel = "OutlineLevel";
		public const string FieldOutlineNumber = "OutlineNumber";
		public const string FieldHasChildren = "HasChildren";
		public const string FieldParentId = "ParentId";
		public const string FieldParent = "Parent";
		public const string FieldScopeIndex = "ScopeIndex";
		public const string FieldDescription = "Description";
		#endregion

		private Mediachase.BusinessFoundation.Data.Business.EntityObjectProperty[] _exProperties = null;

		#region .ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="T:FolderEntity"/> class.
		/// </summary>
		public FolderEntity()
			: base(ClassName)
		{
			InitializeProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FolderEntity"/> class.
		/// </summary>
		/// <param name="primaryKeyId">The primary key id.</param>
		public FolderEntity(PrimaryKeyId primaryKeyId)
			: base(ClassName, primaryKeyId)
		{
			InitializeProperties();
		}

		public FolderEntity(string metaClassName)
			: base(metaClassName)
		{
			InitializeProperties();
		}

		public FolderEntity(string metaClassName, PrimaryKeyId primaryKeyId)
			: base(metaClassName, primaryKeyId)
		{
			InitializeProperties();
		}

		/// <summary>
		/// Every named field is registered with a null value so the typed getters find a slot;
		/// value-type getters still throw on a cast of null until the field is loaded or set.
		/// </summary>
		protected void InitializeProperties()
		{
			Properties.Add(FieldCreated, null);
			Properties.Add(FieldModified, null);
			Properties.Add(FieldCreatorId, null);
			Properties.Add(FieldModifierId, null);
			Properties.Add(FieldName, null);
			Properties.Add(FieldOutlineLevel, null);
			Properties.Add(FieldOutlineNumber, null);
			Properties.Add(FieldHasChildren, null);
			Properties.Add(FieldParentId, null);
			Properties.Add(FieldParent, null);
			Properties.Add(FieldScopeIndex, null);
			Properties.Add(FieldDescription, null);
		}
		#endregion

		/// <summary>
		/// Gets or sets custom parameters (not really class properties)
		/// </summary>
		/// <value>The parameters.</value>
		public Mediachase.BusinessFoundation.Data.Business.EntityObjectProperty[] ExtendedProperties
		{
			// Built once from the current properties and cached; properties added after the first
			// read are not picked up unless the setter resets the cache.
			get
			{
				if (_exProperties == null)
				{
					List<Mediachase.BusinessFoundation.Data.Business.EntityObjectProperty> properties = new List<EntityObjectProperty>();
					foreach (EntityObjectProperty prop in this.Properties)
					{
						switch (prop.Name)
						{
							// The key column is left out along with the known fields, so only meta
							// fields outside this list remain.
							case "FolderId":
							case FieldCreated:
							case FieldModified:
							case FieldCreatorId:
							case FieldModifierId:
							case FieldName:
							case FieldOutlineLevel:
							case FieldOutlineNumber:
							case FieldHasChildren:
							case FieldParentId:
							case FieldParent:
							case FieldScopeIndex:
							case FieldDescription:
								break;
							default:
								properties.Add(prop);
								break;
						}
					}
					_exProperties = properties.ToArray();
				}

				return _exProperties;
			}
			set
			{
				_exProperties = value;
			}
		}

		#region Public Properties
		public System.DateTime Created
		{
			get { return (System.DateTime)(this.Properties[FieldCreated].Value); }
			set { this.Properties[FieldCreated].Value = value; }
		}

		public System.DateTime Modified
		{
			get { return (System.DateTime)(this.Properties[FieldModified].Value); }
			set { this.Properties[FieldModified].Value = value; }
		}

		public System.String CreatorId
		{
			get { return (System.String)(this.Properties[FieldCreatorId].Value); }
			set { this.Properties[FieldCreatorId].Value = value; }
		}

		public System.String ModifierId
		{
			get { return (System.String)(this.Properties[FieldModifierId].Value); }
			set { this.Properties[FieldModifierId].Value = value; }
		}

		public System.String Name
		{
			get { return (System.String)(this.Properties[FieldName].Value); }
			set { this.Properties[FieldName].Value = value; }
		}

		public System.Int32 OutlineLevel
		{
			get { return (System.Int32)(this.Properties[FieldOutlineLevel].Value); }
			set { this.Properties[FieldOutlineLevel].Value = value; }
		}

		public System.String OutlineNumber
		{
			get { return (System.String)(this.Properties[FieldOutlineNumber].Value); }
			set { this.Properties[FieldOutlineNumber].Value = value; }
		}

		public System.Boolean HasChildren
		{
			get { return (System.Boolean)(this.Properties[FieldHasChildren].Value); }
			set { this.Properties[FieldHasChildren].Value = value; }
		}

		public PrimaryKeyId? ParentId
		{
			get { return (PrimaryKeyId?)(this.Properties[FieldParentId].Value); }
			set { this.Properties[FieldParentId].Value = value; }
		}

		public System.String Parent
		{
			get { return (System.String)(this.Properties[FieldParent].Value); }
		}

		public int? ScopeIndex
		{
			get { return (System.Int32?)(this.Properties[FieldScopeIndex].Value); }
			set { this.Properties[FieldScopeIndex].Value = value; }
		}

		public System.String Description
		{
			get { return (System.String)(this.Properties[FieldDescription].Value); }
			set { this.Properties[FieldDescription].Value = value; }
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// A move only rewrites this folder's parent, level and outline number; descendants keep
		/// their old outline numbers and levels.
		/// </summary>
		public static void Move(PrimaryKeyId folderId, PrimaryKeyId? newParentId)
		{
			FolderEntity folder = BusinessManager.Load(ClassName, folderId) as FolderEntity;
			Move(folder, newParentId);
		}

		public static void Move(FolderEntity folder, PrimaryKeyId? newParentId)
		{
			AppendFolder(newParentId, folder);
		}

		/// <summary>
		/// The folder is cloned and attached under the new parent first so its new key exists
		/// before elements and subfolders are copied into it.
		/// </summary>
		public static void CopyRecursive(PrimaryKeyId folderId, PrimaryKeyId parentId)
		{
			// Moving a folder under its own subtree would keep copying the copies, because
			// children are listed fresh at each level.
			FolderEntity folder = EntityManager.Clone(BusinessManager.Load(ClassName, folderId) as FolderEntity);
			Move(folder, parentId);

			// Copy elements
			foreach (FolderElementEntity element in GetChildElements(folderId))
			{
				FolderElementEntity.Copy(element, (int)folder.PrimaryKeyId.Value);
			}

			// Copy folders
			foreach (FolderEntity childFolder in GetChildFolders(folderId))
			{
				CopyRecursive(childFolder.PrimaryKeyId.Value, folder.PrimaryKeyId.Value);
			}
		}


		/// <summary>
		/// Depth first: subfolders and their elements go before the folder itself, so no child row
		/// is left pointing at a deleted parent.
		/// </summary>
		public static void DeleteRecursive(FolderEntity folder)
		{
			foreach (FolderEntity childFolder in GetChildFolders(folder.PrimaryKeyId.Value))
			{
				DeleteRecursive(childFolder);
			}

			foreach (FolderElementEntity element in GetChildElements(folder.PrimaryKeyId.Value))
			{
				BusinessManager.Delete(element);
			}

			BusinessManager.Delete(folder);
		}

		public static FolderEntity[] GetChildFolders(PrimaryKeyId parentId)
		{
			int total;
			return GetChildFolders(parentId, null, null, out total);
		}

		public static FolderEntity[] GetChildFolders(PrimaryKeyId parentId, out int total)
		{
			return GetChildFolders(parentId, null, null, out total);
		}

		/// <summary>
		/// The total counts all children matching the filter, independent of startIndex and count,
		/// so callers can page; children come ordered by ScopeIndex.
		/// </summary>
		public static FolderEntity[] GetChildFolders(PrimaryKeyId parentId, int? startIndex, int? count, out int total)
		{
			FilterElement[] filters = new FilterElement[] { FilterElement.EqualElement(FieldParentId, parentId) };
			SortingElement[] sortings = new SortingElement[] { SortingElement.Ascending(FieldScopeIndex) };

			total = MetaObject.GetTotalCount(DataContext.Current.GetMetaClass(FolderEntity.ClassName), filters);

			return EntityManager.List<FolderEntity>(FolderEntity.ClassName, filters, sortings, startIndex, count);
		}

		public static FolderElementEntity[] GetChildElements(PrimaryKeyId parentId)
		{
			int total;
			return GetChildElements(parentId, out total);
		}

		public static FolderElementEntity[] GetChildElements(PrimaryKeyId parentId, out int total)
		{
			return GetChildElements(parentId, null, null, out total);
		}

		/// <summary>
		/// Elements are sorted by name instead of ScopeIndex; the total again ignores paging.
		/// </summary>
		public static FolderElementEntity[] GetChildElements(PrimaryKeyId parentId, int? startIndex, int? count, out int total)
		{
			FilterElement[] filters = new FilterElement[] { FilterElement.EqualElement(FieldParentId, parentId) };
			SortingElement[] sortings = new SortingElement[] { SortingElement.Ascending(FieldName) };

			total = MetaObject.GetTotalCount(DataContext.Current.GetMetaClass("FolderElement"), filters);

			return EntityManager.List<FolderElementEntity>("FolderElement", filters, sortings, startIndex, count);
		}

		/// <summary>
		/// Gets the path to folder.
		/// </summary>
		/// <param name="folder">The folder.</param>
		/// <returns></returns>
		/// <exception cref="T:System.ArgumentNullException"></exception>
		public static FolderEntity[] GetPathToFolder(FolderEntity folder)
		{
			if (folder == null)
				throw new ArgumentNullException("folder");

			// Ids come from the outline number, e.g. "3.17.42" gives three ids; a root folder
			// yields one id and an empty result.
			string[] objectIds = folder.OutlineNumber.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
			List<FolderEntity> retVal = new List<FolderEntity>();
			if (objectIds.Length > 1)
			{
				FilterElement[] filterFolders = new FilterElement[] { new FilterElement(FolderEntity.PrimaryKeyName, FilterElementType.In, objectIds) };
				SortingElement[] sortFolders = new SortingElement[] { SortingElement.Ascending(FolderEntity.FieldOutlineLevel) };

				// Sorting by OutlineLevel puts ancestors root first, so the last entry is the
				// folder itself.
				retVal.AddRange(EntityManager.List<FolderEntity>(FolderEntity.ClassName, filterFolders, sortFolders));

				// Remove current folder from the list
				if (retVal.Count > 0)
					retVal.RemoveAt(retVal.Count - 1);
			}

			return retVal.ToArray();
		}

		public static FolderEntity[] ListRootFolders()
		{
			// Prepare Filters
			FilterElement[] filterFolders = new FilterElement[] { FilterElement.IsNullElement(FolderEntity.FieldParentId) };
			SortingElement[] sortFolders = new SortingElement[] { SortingElement.Ascending(FolderEntity.FieldScopeIndex) };

			// Return data
			return EntityManager.List<FolderEntity>(ClassName, FilterElement.IsNullElement(FieldParentId));
		}

		/// <summary>
		/// The outline number is derived from the parent's before the transaction, e.g. parent
		/// "3.17" and child 42 give "3.17.42", level parent level plus one.
		/// </summary>
		public static FolderEntity AppendFolder(PrimaryKeyId? parentId, FolderEntity child)
		{
			if (child == null)
				throw new ArgumentNullException("child");

			FolderEntity retVal = child;

			// Retrieve parent
			FolderEntity parentEntity = null;
			if (parentId != null)
			{
				parentEntity = BusinessManager.Load(ClassName, parentId.Value) as FolderEntity;
			}

			// Prepare Outline Number
			string outlineNumber = CreateOutlineNumber(parentEntity == null ? string.Empty : parentEntity.OutlineNumber, child.PrimaryKeyId.Value);

			using (TransactionScope ts = DataContext.Current.BeginTransaction())
			{
				// Update child
				child.ParentId = parentId;
				// A root folder is level 1.
				child.OutlineLevel = (parentEntity == null ? 1 : parentEntity.OutlineLevel + 1);
				child.OutlineNumber = outlineNumber;
				// HasChildren is reset on the moved folder even if it has subfolders.
				child.HasChildren = false;

				BusinessManager.Update(child);

				// The old parent's HasChildren flag is not cleared when its last child moves away.
				if (parentEntity != null)
				{
					// Update parent
					parentEntity.HasChildren = true;

					BusinessManager.Update(parentEntity);
				}

				ts.Commit();
			}

			return retVal;
		}

		public static int GetTotalCount()
		{
			return MetaObject.GetTotalCount(DataContext.Current.MetaModel.MetaClasses[FolderEntity.ClassName]);
		}

		/// <summary>
		/// Returns null when no folder has this id.
		/// </summary>
		public static FolderEntity GetFolderById(int folderId)
		{
			FolderEntity folderEntity = null;
			FolderEntity[] folderEntityList = EntityManager.List<FolderEntity>(
				ClassName,
				FilterElement.EqualElement(PrimaryKeyName, folderId));

			if (folderEntityList != null && folderEntityList.Length > 0)
				folderEntity = folderEntityList[0];

			return folderEntity;
		}

		/// <summary>
		/// Gets folder id which has the given outline number.
		/// </summary>
		/// <param name="outlineNumber">The outline number of the folder.</param>
		/// <returns></returns>
		/// <exception cref="System.ArgumentNullException">outlineNumber</exception>
		public static FolderEntity GetFolderByOulineNumber(string outlineNumber)
		{
			// Whitespace-only input is rejected the same way as null.
			if (string.IsNullOrWhiteSpace(outlineNumber))
			{
				throw new ArgumentNullException("outlineNumber");
			}

			FolderEntity folderEntity = null;
			FolderEntity[] folderEntityList = EntityManager.List<FolderEntity>(
				ClassName,
				FilterElement.EqualElement(FieldOutlineNumber, outlineNumber));

			if (folderEntityList != null && folderEntityList.Length > 0)
				folderEntity = folderEntityList[0];

			return folderEntity;
		}

		/// <summary>
		/// Determines whether [is exsiting folder] [the specified folder id].
		/// </summary>
		/// <param name="folderId">The folder id.</param>
		/// <param name="targetFolderId">The target folder id.</param>
		/// <returns>
		/// 	<c>true</c> if [is exsiting folder] [the specified folder id]; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsExistingFolder(int folderId, int targetFolderId)
		{
			FolderEntity folder = GetFolderById(folderId);
			// Throws if folderId does not exist, because GetFolderById then returns null.
			string name = folder.Name;

			foreach (FolderEntity childFolder in GetChildFolders((PrimaryKeyId)targetFolderId))
			{
				if (childFolder.PrimaryKeyId != folder.PrimaryKeyId &&
					string.Equals(childFolder.Name, name, StringComparison.CurrentCultureIgnoreCase))
				{
					return true;
				}
			}

			return false;
		}

		private static string CreateOutlineNumber(string parentOutlineNumber, PrimaryKeyId objectId)
		{
			if (string.IsNullOrEmpty(parentOutlineNumber))
				return objectId.ToString();
			else
				return string.Format(CultureInfo.InvariantCulture, "{0}.{1}", parentOutlineNumber, objectId.ToString());
		}
		#endregion
	}
}
