using System;
using System.IO;
using System.Linq;
using Commerce.Tests.Part015;
using Mediachase.BusinessFoundation.Data;
using Mediachase.BusinessFoundation.Data.Meta;
using Xunit;

namespace Commerce.Tests.Part009
{
    /// <summary>
    /// A file uploaded through FileUtil into temporary storage, moved into stored files and read back in parts through
    /// the blob stream.
    /// </summary>
    [Collection("ServiceLocator")]
    public class FileStorageTests
    {
        [Fact]
        public void An_uploaded_file_is_stored_and_read_back_in_parts()
        {
            using (new DatabaseHost())
            {
                DataContext.Current = new DataContext(DatabaseHost.ConnectionString);
                var data = Enumerable.Range(0, 200000).Select(i => (byte)(i % 251)).ToArray();

                Guid uid = FileUtil.CreateTemporaryFile("report.bin", new MemoryStream(data));
                var file = FileUtil.CreateFileInfoFromTemporaryFile(uid);

                Assert.Equal("report.bin", file.Name);
                Assert.Equal(data.Length, file.Length);
                var read = new MemoryStream();
                using (var stream = file.OpenRead())
                {
                    var part = new byte[65536];
                    for (int n; (n = stream.Read(part, 0, part.Length)) > 0;)
                        read.Write(part, 0, n);
                }
                Assert.Equal(data, read.ToArray());
                Assert.Throws<MetaException>(() => FileUtil.CreateFileInfoFromTemporaryFile(uid));
            }
        }
    }
}
