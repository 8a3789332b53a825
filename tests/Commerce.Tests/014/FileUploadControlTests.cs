using System;
using System.IO;
using System.Text;
using Mediachase.FileUploader.Web;
using Mediachase.FileUploader.Web.UI;
using Xunit;

namespace Commerce.Tests.Part014
{
    public class FileUploadControlTests
    {
        private static FileStreamInfo Upload(FileUploadControl control, string content)
        {
            var storage = new MultipartParserTests.MemoryTempFileStorage();
            Guid uid;
            byte[] data = Encoding.ASCII.GetBytes(content);
            storage.CreateStream(Guid.NewGuid(), "a.jpg", "image/jpeg", out uid).Write(data, 0, data.Length);
            control.Provider = storage;
            return new FileStreamInfo { StreamUid = uid };
        }

        [Fact]
        public void SaveAsWritesTheUploadedFileToDisk()
        {
            var control = new FileUploadControl();
            FileStreamInfo info = Upload(control, "uploaded bytes");
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".JPG");
            try
            {
                control.AllowedFileTypes = ".jpg,.png";
                control.SaveAs(info, path);
                Assert.Equal("uploaded bytes", File.ReadAllText(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void SaveAsRejectsAFileTypeOutsideTheAllowedList()
        {
            var control = new FileUploadControl();
            FileStreamInfo info = Upload(control, "x");
            control.AllowedFileTypes = ".jpg,.png";
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".exe");

            Assert.Throws<InvalidOperationException>(() => control.SaveAs(info, path));
            Assert.False(File.Exists(path));
        }
    }
}
