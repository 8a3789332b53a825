/*
 * Gives typed access to the sections registered in the uploader's section group. Each property
 * looks up its section by name in Sections and casts it, so a section registered under one of
 * these names with a different type raises InvalidCastException when the property is read.
 */
using System.Configuration;

namespace Mediachase.FileUploader.Configuration
{
	/// <summary>
	/// Summary description for MediachaseFileUploaderSectionGroup.
	/// </summary>
	public class MediachaseFileUploaderSectionGroup : ConfigurationSectionGroup
	{
		public MediachaseFileUploaderSectionGroup()
		{
		}

		[ConfigurationProperty("fileUploaderContext")]
		public FileUploaderContextSection FileUploaderContext
		{
			get
			{
				// The name must match the name under which the section is declared inside this
				// group in the configuration file.
				return (FileUploaderContextSection)this.Sections["fileUploaderContext"];
			}
		}

		[ConfigurationPropertyAttribute("tempFileStorage")]
		public Mediachase.FileUploader.Web.Configuration.TempFileStorageSection TempFileStorage
		{
			get
			{
				return (Mediachase.FileUploader.Web.Configuration.TempFileStorageSection)this.Sections["tempFileStorage"];
			}
		}

		[ConfigurationPropertyAttribute("uploadProgress")]
		public Mediachase.FileUploader.Web.Configuration.UploadProgressSection UploadProgress
		{
			get
			{
				return (Mediachase.FileUploader.Web.Configuration.UploadProgressSection)this.Sections["uploadProgress"];
			}
		}

		[ConfigurationPropertyAttribute("fileUploadControl")]
		public Mediachase.FileUploader.Web.Configuration.TempFileStorageSection FileUploadControl
		{
			get
			{
				return (Mediachase.FileUploader.Web.Configuration.TempFileStorageSection)this.Sections["fileUploadControl"];
			}
		}
	}
}
