using System;
using System.IO;
using System.Linq;
using System.Text;
using Mediachase.BusinessFoundation.Blob;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Business;
using Mediachase.Commerce.Assets;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// The asset folders (the business-foundation classes Folder and FolderElement of 025_AssetFolders.sql) on the
    /// database stand-in, through the folder and element entities; an element's file goes to the configured blob storage.
    /// </summary>
    [Collection("ServiceLocator")]
    public class AssetFolderTests
    {
        internal static FolderEntity AddFolder(PrimaryKeyId? parentId, string name)
        {
            var folder = new FolderEntity { Name = name, Created = DateTime.UtcNow, Modified = DateTime.UtcNow, OutlineLevel = 1, HasChildren = false };
            folder.PrimaryKeyId = BusinessManager.Create(folder);
            return FolderEntity.AppendFolder(parentId, folder);
        }

        [Fact]
        public void A_folder_and_an_element_with_a_blob_are_created_listed_moved_copied_and_deleted()
        {
            using (new CommerceDatabaseHost("ReadWrite"))
            {
                DataContext.Current = new DataContext(Commerce.Tests.Part015.DatabaseHost.ConnectionString);
                string rootName = "Assets" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var root = AddFolder(null, rootName);
                var images = AddFolder(root.PrimaryKeyId, "Images");

                var loaded = FolderEntity.GetFolderById((int)images.PrimaryKeyId.Value);
                Assert.Equal(root.OutlineNumber + "." + images.PrimaryKeyId.Value, loaded.OutlineNumber);
                Assert.Equal(2, loaded.OutlineLevel);
                Assert.True(FolderEntity.GetFolderById((int)root.PrimaryKeyId.Value).HasChildren);
                Assert.Equal(new[] { "Images" }, FolderEntity.GetChildFolders(root.PrimaryKeyId.Value).Select(f => f.Name));

                var element = FolderElementEntity.Create((int)images.PrimaryKeyId.Value, "shoe.txt", new MemoryStream(Encoding.UTF8.GetBytes("a shoe")), Guid.Empty);
                int total;
                var elements = FolderEntity.GetChildElements(images.PrimaryKeyId.Value, out total);
                Assert.Equal(1, total);
                Assert.Equal("shoe.txt", elements[0].Name);
                Assert.Equal(element.BlobUid, elements[0].BlobUid);
                BlobInfo blob = elements[0].GetBlobInfo();
                using (var reader = new StreamReader(BlobStorage.Providers[elements[0].BlobStorageProvider].ReadStream(blob)))
                    Assert.Equal("a shoe", reader.ReadToEnd());
                Assert.Single(FolderElementEntity.GetElementsByPath(rootName + "/images"));
                Assert.Null(FolderElementEntity.GetElementsByPath(rootName + "/Videos"));

                // Moved to the root level: no longer a child, its outline restarts from its own id.
                FolderEntity.Move(images.PrimaryKeyId.Value, null);
                Assert.Empty(FolderEntity.GetChildFolders(root.PrimaryKeyId.Value));
                var moved = FolderEntity.GetFolderById((int)images.PrimaryKeyId.Value);
                Assert.Equal(images.PrimaryKeyId.Value.ToString(), moved.OutlineNumber);
                Assert.Contains(FolderEntity.ListRootFolders(), f => f.PrimaryKeyId == images.PrimaryKeyId);
                Assert.Single(FolderElementEntity.GetElementsByPath("Images"));

                // A copy under the root takes the element with a new blob of the same content.
                FolderEntity.CopyRecursive(images.PrimaryKeyId.Value, root.PrimaryKeyId.Value);
                var copy = FolderEntity.GetChildFolders(root.PrimaryKeyId.Value).Single();
                var copied = FolderEntity.GetChildElements(copy.PrimaryKeyId.Value).Single();
                Assert.NotEqual(element.BlobUid, copied.BlobUid);
                Assert.Equal("a shoe".Length, copied.GetBlobInfo().ContentSize);

                FolderEntity.DeleteRecursive(FolderEntity.GetFolderById((int)root.PrimaryKeyId.Value));
                Assert.Null(FolderEntity.GetFolderById((int)copy.PrimaryKeyId.Value));
                Assert.Empty(FolderEntity.GetChildElements(copy.PrimaryKeyId.Value));
                // The asset library keeps one root folder (the importer of part 006 takes the only one).
                FolderEntity.DeleteRecursive(moved);
            }
        }
    }
}
