using System.Collections.Specialized;
using System.IO;
using System.Text;
using System.Web;
using Commerce.Tests.Part015;
using Mediachase.FileUploader;
using Mediachase.FileUploader.Web;
using Xunit;

namespace Commerce.Tests.Part014
{
    /// <summary>A posted file that the multipart parser stores through the SQL temporary file storage.</summary>
    [Collection("ServiceLocator")]
    public class DatabaseUploadTests
    {
        [Fact]
        public void A_posted_file_lands_in_the_database_and_is_read_back()
        {
            HttpContext previous = HttpContext.Current;
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/upload.aspx", ""), new HttpResponse(new StringWriter()));
            var storage = new SqlTempFileStorageProvider();
            storage.Initialize("sql", new NameValueCollection { { "connectionString", DatabaseHost.ConnectionString } });
            FileUploaderContext.Current.TempFileStorageProvider = storage;
            FileUploaderContext.Current.SessionUid = System.Guid.NewGuid();
            string content = "first line\r\nsecond line";
            string body = "--b0undary\r\nContent-Disposition: form-data; name=\"file\"; filename=\"notes.txt\"\r\nContent-Type: text/plain\r\n\r\n" +
                content + "\r\n--b0undary--\r\n";
            var parser = new McHttpMultipartContentDynamicParser(new MemoryStream(), Encoding.ASCII.GetBytes("--b0undary"), Encoding.ASCII);
            byte[] data = Encoding.ASCII.GetBytes(body);
            parser.ProcessParser(data, data.Length, true);

            var info = Assert.Single(storage.GetFileStreamInfos(FileUploaderContext.Current.SessionUid));
            Assert.Equal("notes.txt", info.FileName);
            Assert.Equal(content.Length, info.Size);
            using (var reader = new StreamReader(storage.GetStream(info.StreamUid), Encoding.ASCII))
                Assert.Equal(content, reader.ReadToEnd());
            storage.ReleaseSession(FileUploaderContext.Current.SessionUid);
            Assert.Null(storage.GetFileStreamInfo(info.StreamUid));
            storage.Dispose();
            HttpContext.Current = previous;
        }
    }
}
