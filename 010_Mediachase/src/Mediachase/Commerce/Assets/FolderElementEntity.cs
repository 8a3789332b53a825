using System;
using System.Collections.Generic;
using System.IO;
using Mediachase.BusinessFoundation.Blob;
using Mediachase.BusinessFoundation.Configuration;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;

namespace Mediachase.Commerce.Assets
{
	/// <summary>
	/// Folder element entity in the "FolderElement" meta class: one file of the asset library, kept
	/// in a blob storage provider and placed in a folder by its ParentId.
	/// </summary>
	public class FolderElementEntity : EntityObject
	{
		#region Constants
		public const string ClassName = "FolderElement";
		public const string PrimaryKeyName = "PrimaryKeyId";

		public const string FieldName = "Name";
		public const string FieldParentId = "ParentId";
		public const string FieldCard = "Card";
		public const string FieldBlobUid = "BlobUid";
		public const string FieldBlobStorageProvider = "BlobStorageProvider";
		#endregion

		#region .ctor
		/// <summary>
		/// Initializes a new instance of the <see cref="T:FolderElementEntity"/> class.
		/// </summary>
		public FolderElementEntity()
			: base(ClassName)
		{
			InitializeProperties();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:FolderElementEntity"/> class.
		/// </summary>
		/// <param name="primaryKeyId">The primary key id.</param>
		public FolderElementEntity(PrimaryKeyId primaryKeyId)
			: base(ClassName, primaryKeyId)
		{
			InitializeProperties();
		}

		/// <summary>
		/// Every named field is registered with a null value so the typed getters find a slot.
		/// </summary>
		protected void InitializeProperties()
		{
			Properties.Add(FieldName, null);
			Properties.Add(FieldParentId, null);
			Properties.Add(FieldCard, null);
			Properties.Add(FieldBlobUid, null);
			Properties.Add(FieldBlobStorageProvider, null);
		}
		#endregion

		#region Public Properties
		public System.String Name
		{
			get { return (System.String)(this.Properties[FieldName].Value); }
			set { this.Properties[FieldName].Value = value; }
		}

		public PrimaryKeyId? ParentId
		{
			get { return (PrimaryKeyId?)(this.Properties[FieldParentId].Value); }
			set { this.Properties[FieldParentId].Value = value; }
		}

		/// <summary>
		/// Gets or sets the card (the kind of file, e.g. an image) whose fields the element carries.
		/// </summary>
		public System.String Card
		{
			get { return (System.String)(this.Properties[FieldCard].Value); }
			set { this.Properties[FieldCard].Value = value; }
		}

		public System.Guid? BlobUid
		{
			get { return (System.Guid?)(this.Properties[FieldBlobUid].Value); }
			set { this.Properties[FieldBlobUid].Value = value; }
		}

		public System.String BlobStorageProvider
		{
			get { return (System.String)(this.Properties[FieldBlobStorageProvider].Value); }
			set { this.Properties[FieldBlobStorageProvider].Value = value; }
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Gets the blob of the element's file; null when the element has no blob or its provider
		/// is not configured.
		/// </summary>
		public BlobInfo GetBlobInfo()
		{
			if (this.BlobUid == null || string.IsNullOrEmpty(this.BlobStorageProvider))
				return null;

			Mediachase.BusinessFoundation.Blob.BlobStorageProvider provider = BlobStorage.Providers[this.BlobStorageProvider];
			if (provider == null)
				return null;

			return provider.GetInfo(this.BlobUid.Value);
		}
		#endregion

		#region Static Methods
		/// <summary>
		/// Stores the stream as a new blob in the default storage provider and creates an element
		/// for it in the folder.
		/// </summary>
		/// <param name="parentId">The folder id.</param>
		/// <param name="name">The element (file) name.</param>
		/// <param name="stream">The file content.</param>
		/// <param name="blobUid">The uid of the new blob; <see cref="Guid.Empty"/> makes a new one.</param>
		/// <exception cref="T:System.ArgumentNullException"></exception>
		public static FolderElementEntity Create(int parentId, string name, Stream stream, Guid blobUid)
		{
			if (name == null)
				throw new ArgumentNullException("name");
			if (stream == null)
				throw new ArgumentNullException("stream");

			Mediachase.BusinessFoundation.Blob.BlobStorageProvider provider = BlobStorage.Provider;
			if (provider == null)
				throw new InvalidOperationException("No default blob storage provider is configured.");

			BlobInfo blobInfo = new BlobInfo(blobUid == Guid.Empty ? Guid.NewGuid() : blobUid);
			blobInfo.FileName = name;
			blobInfo.Provider = provider.Name;
			blobInfo.ContentType = Mediachase.FileUploader.ContentType.ResolveByPath(name);
			blobInfo.Created = DateTime.Now;

			long size = 0;
			using (Stream output = provider.CreateStream(blobInfo))
			{
				byte[] buffer = new byte[64 * 1024];
				int count;
				while ((count = stream.Read(buffer, 0, buffer.Length)) > 0)
				{
					output.Write(buffer, 0, count);
					size += count;
				}
			}
			blobInfo.ContentSize = size;
			provider.CommitStream(blobInfo);

			FolderElementEntity element = new FolderElementEntity();
			element.Name = name;
			element.ParentId = (PrimaryKeyId)parentId;
			element.BlobUid = blobInfo.Uid;
			element.BlobStorageProvider = provider.Name;
			element.PrimaryKeyId = BusinessManager.Create(element);

			return element;
		}

		/// <summary>
		/// Copies the element and its file (as a new blob) into the folder.
		/// </summary>
		/// <exception cref="T:System.ArgumentNullException"></exception>
		public static FolderElementEntity Copy(FolderElementEntity element, int parentId)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			BlobInfo blobInfo = element.GetBlobInfo();
			if (blobInfo == null)
				throw new InvalidOperationException("The element has no readable blob.");

			using (Stream stream = BlobStorage.Providers[element.BlobStorageProvider].ReadStream(blobInfo))
			{
				return Create(parentId, element.Name, stream, Guid.Empty);
			}
		}

		/// <summary>
		/// Gets the elements of the folder at the path of folder names from a root folder, e.g.
		/// "Images/Shoes" (names compared ignoring case); null when no folder has that path.
		/// </summary>
		public static FolderElementEntity[] GetElementsByPath(string path)
		{
			if (path == null)
				throw new ArgumentNullException("path");

			string[] names = path.Split(new char[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
			if (names.Length == 0)
				return null;

			FolderEntity folder = FindByName(FolderEntity.ListRootFolders(), names[0]);
			for (int i = 1; i < names.Length && folder != null; i++)
			{
				folder = FindByName(FolderEntity.GetChildFolders(folder.PrimaryKeyId.Value), names[i]);
			}

			if (folder == null)
				return null;

			return FolderEntity.GetChildElements(folder.PrimaryKeyId.Value);
		}

		/// <summary>
		/// Finds the storage provider that keeps the element's file and the download profile
		/// configured under that provider's name. Returns false when the provider is not
		/// configured; <paramref name="name"/> is null when no profile has the provider's name.
		/// </summary>
		public static bool TryRecognizeStorageProvider(FolderElementEntity element, string fileName, string contentType, long contentSize, out string type, out string name)
		{
			if (element == null)
				throw new ArgumentNullException("element");

			type = null;
			name = null;

			Mediachase.BusinessFoundation.Blob.BlobStorageProvider provider = string.IsNullOrEmpty(element.BlobStorageProvider) ? null : BlobStorage.Providers[element.BlobStorageProvider];
			if (provider == null)
				return false;

			type = provider.GetType().FullName;

			BusinessFoundationConfigurationSection section = BusinessFoundationConfigurationSection.Instance;
			if (section != null && section.BlobConfiguration != null && section.BlobConfiguration.DownloadProfiles[provider.Name] != null)
				name = provider.Name;

			return true;
		}

		private static FolderEntity FindByName(IEnumerable<FolderEntity> folders, string name)
		{
			foreach (FolderEntity folder in folders)
			{
				if (string.Equals(folder.Name, name, StringComparison.OrdinalIgnoreCase))
					return folder;
			}
			return null;
		}
		#endregion
	}
}
