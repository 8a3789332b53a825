using System;
using System.Data;
using System.IO;
using System.Text;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Blob;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Xunit;

#pragma warning disable 618 // BlobFullTextSearch is marked obsolete

namespace Commerce.Tests.Part008
{
    /// <summary>The full-text index of the stored files' bodies set up, queried for its catalog's counts and taken down.</summary>
    [Collection("ServiceLocator")]
    public class BlobFullTextSearchTests
    {
        [Fact]
        public void The_blob_full_text_index_is_created_queried_and_removed()
        {
            using (new DatabaseHost())
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                Guid uid = FileUtil.CreateTemporaryFile("note.txt", new MemoryStream(Encoding.UTF8.GetBytes("red chair blue chair")));
                FileUtil.CreateFileInfoFromTemporaryFile(uid);

                Assert.True(BlobFullTextSearch.IsInstalled());
                Assert.True(BlobFullTextSearch.IsEnabled());
                Assert.True(BlobFullTextSearch.Activate("mcmd_MetaFile", "PK_mcmd_MetaFile", "Body", "FileName"));
                Assert.True(BlobFullTextSearch.Activate("mcmd_MetaFile", "PK_mcmd_MetaFile", "Body", "FileName"));
                Assert.Equal("ftcBlob", BlobFullTextSearch.GetAssociatedCatalog("mcmd_MetaFile"));
                Assert.True(BlobFullTextSearch.IsColumnIndexed("mcmd_MetaFile", "Body"));
                Assert.False(BlobFullTextSearch.IsColumnIndexed("mcmd_MetaFile", "FileName"));

                using (IDataReader info = BlobFullTextSearch.GetInfo("ftcBlob"))
                {
                    Assert.True(info.Read());
                    Assert.True(Convert.ToInt32(info["ItemCount"]) >= 1);
                    Assert.True(Convert.ToInt32(info["UniqueKeyCount"]) >= 3);
                }

                BlobFullTextSearch.Deactivate("mcmd_MetaFile");
                Assert.Equal(String.Empty, BlobFullTextSearch.GetAssociatedCatalog("mcmd_MetaFile"));
                Assert.False(BlobFullTextSearch.IsColumnIndexed("mcmd_MetaFile", "Body"));
            }
        }
    }
}
