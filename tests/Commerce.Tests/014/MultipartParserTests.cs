using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Web;
using Mediachase.FileUploader;
using Mediachase.FileUploader.Web;
using Xunit;

namespace Commerce.Tests.Part014
{
    public class MultipartParserTests
    {
        internal class MemoryTempFileStorage : TempFileStorageProvider
        {
            public readonly Dictionary<Guid, MemoryStream> Streams = new Dictionary<Guid, MemoryStream>();
            public readonly List<Guid> Completed = new List<Guid>();

            public override Stream CreateStream(Guid SessionUid, string FileName, string ContentType, out Guid StreamUid)
            {
                StreamUid = Guid.NewGuid();
                return Streams[StreamUid] = new MemoryStream();
            }
            public override void CompleteStream(Guid StreamUid) { Completed.Add(StreamUid); }
            public override FileStreamInfo GetFileStreamInfo(Guid StreamUid) { throw new NotSupportedException(); }
            public override FileStreamInfo[] GetFileStreamInfos(Guid SessionUid) { throw new NotSupportedException(); }
            public override Stream GetStream(Guid StreamUid) { return new MemoryStream(Streams[StreamUid].ToArray()); }
            public override void ReleaseStream(Guid StreamUid) { Streams.Remove(StreamUid); }
            public override void ReleaseSession(Guid SessionUid) { }
        }

        private const string Boundary = "----b0undary";

        private static string Body(string fileContent)
        {
            return "--" + Boundary + "\r\n" +
                "Content-Disposition: form-data; name=\"title\"\r\n\r\n" +
                "hello\r\n" +
                "--" + Boundary + "\r\n" +
                "Content-Disposition: form-data; name=\"file\"; filename=\"C:\\docs\\a.txt\"\r\n" +
                "Content-Type: text/plain\r\n\r\n" +
                fileContent + "\r\n" +
                "--" + Boundary + "--\r\n";
        }

        private static byte[] Parse(string body, int splitAt)
        {
            var output = new MemoryStream();
            var parser = new McHttpMultipartContentDynamicParser(output, Encoding.ASCII.GetBytes("--" + Boundary), Encoding.ASCII);
            byte[] data = Encoding.ASCII.GetBytes(body);
            byte[] first = new byte[splitAt];
            byte[] rest = new byte[data.Length - splitAt];
            Buffer.BlockCopy(data, 0, first, 0, first.Length);
            Buffer.BlockCopy(data, splitAt, rest, 0, rest.Length);

            parser.ProcessParser(first, first.Length, false);
            parser.ProcessParser(rest, rest.Length, true);
            return output.ToArray();
        }

        public MultipartParserTests()
        {
            HttpContext.Current = new HttpContext(new HttpRequest("", "http://localhost/upload.aspx", ""), new HttpResponse(new StringWriter()));
        }

        /// <summary>The chunk ends inside the file's data, or right after the blank line that closes the file part's headers.</summary>
        [Theory]
        [InlineData("line two")]
        [InlineData("line one")]
        public void StoresFilePartInTempStorageAndLeavesATicketInTheBody(string secondChunkStart)
        {
            var storage = new MemoryTempFileStorage();
            FileUploaderContext.Current.TempFileStorageProvider = storage;
            string content = "line one\r\nline two";
            string body = Body(content);

            string output = Encoding.ASCII.GetString(Parse(body, body.IndexOf(secondChunkStart)));

            var stored = Assert.Single(storage.Streams);
            Assert.Equal(content, Encoding.ASCII.GetString(stored.Value.ToArray()));
            Assert.Equal(new[] { stored.Key }, storage.Completed);
            Assert.Equal(Body(new FileStreamTicket(stored.Key).ToString()), output);
        }

        [Theory]
        [InlineData(10)]
        [InlineData(60)]
        [InlineData(150)]
        public void WithoutTempStorageCopiesTheBodyUnchangedWhereverTheChunkEnds(int splitAt)
        {
            FileUploaderContext.Current.TempFileStorageProvider = null;
            string body = Body("some\r\ncontent");

            Assert.Equal(body, Encoding.ASCII.GetString(Parse(body, splitAt)));
        }
    }
}
