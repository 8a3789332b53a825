using System;
using System.Data;
using System.IO;
using Mediachase.BusinessFoundation.Data.Sql;

namespace Mediachase.BusinessFoundation.Data.Meta 
{
	/// <summary>
	/// Used for work with files in transaction.
	/// </summary>
	public static class FileUtil 
	{
		/// <summary>
		/// Buffer size for reading file.
		/// </summary>
		const int BufferSize = 655360;

		/// <summary>
		/// Creates file in temporary file store.
		/// </summary>
		/// <param name="FileName">Filename.</param>
		/// <param name="inputStream">Stream for reading.</param>
		/// <returns>File Identifier.</returns>
		public static Guid CreateTemporaryFile(string FileName, Stream inputStream) 
		{
			// Each upload first removes temporary files older than three days.
			CleanUp();

			using (TransactionScope transaction = DataContext.Current.BeginTransaction()) 
			{
				mcmd_TmpMetaFileRow tmpRow = new mcmd_TmpMetaFileRow();
				tmpRow.FileUID = Guid.NewGuid();
				tmpRow.FileName = FileName;

				// The row is saved first so that TmpFileId is set for the blob stream below.
				tmpRow.Update();

				byte[] buffer = new byte[BufferSize];
				using (Stream fs = new SqlBlobStream("mcmd_TmpMetaFile",
					"Body", SqlBlobAccess.Write,
					SqlHelper.SqlParameter("@TmpFileId", SqlDbType.Int, tmpRow.TmpFileId)
					)) 
				{
					int count;
					do 
					{
						count = inputStream.Read(buffer, 0, buffer.Length);
						fs.Write(buffer, 0, count);
					} while (count > 0);

					fs.Flush();
				}

				transaction.Commit();

				return tmpRow.FileUID;
			}
		}

		/// <summary>
		/// Creates the file information from temporary file.
		/// </summary>
		/// <param name="FileUID">The file UID.</param>
		/// <returns>File info.</returns>
		public static FileInfo CreateFileInfoFromTemporaryFile(Guid FileUID) 
		{
			mcmd_TmpMetaFileRow[] rows = mcmd_TmpMetaFileRow.List(FilterElement.EqualElement("FileUID", FileUID));
			if (rows.Length == 0) 
			{
				// Checked before the transaction, so a missing UID throws without starting it.
				throw new MetaException(string.Format("Temporary File with UID = '{0}' not found", FileUID));
			}

			using (TransactionScope transaction = DataContext.Current.BeginTransaction()) 
			{
				// The stored procedure moves the temporary row into mcmd_MetaFile with the same
				// UID, which FileInfo(Guid) then looks up.
				SqlHelper.ExecuteNonQuery(
					SqlContext.Current,
					CommandType.StoredProcedure,
					"mc_mcmd_TmpMetaFileMove",
					SqlHelper.SqlParameter("@FileUid", SqlDbType.UniqueIdentifier, FileUID)
					);

				transaction.Commit();

				return new FileInfo(FileUID);
			}
		}

		/// <summary>
		/// Cleans up store for temporary files.
		/// </summary>
		public static void CleanUp() 
		{
			// The cutoff uses local time, three days before now.
			SqlHelper.ExecuteNonQuery(
				SqlContext.Current,
				CommandType.StoredProcedure,
				"mc_mcmd_TmpMetaFileCleanUp",
				SqlHelper.SqlParameter("@ExpiredDate", SqlDbType.DateTime, DateTime.Now.AddDays(-3))
				);
		}

		/// <summary>
		/// Deletes the temporary file.
		/// </summary>
		/// <param name="FileUID">The file UID.</param>
		public static void DeleteTemporaryFile(Guid FileUID) 
		{
			mcmd_TmpMetaFileRow[] rows = mcmd_TmpMetaFileRow.List(FilterElement.EqualElement("FileUID", FileUID));

			if (rows.Length > 0) 
			{
				using (TransactionScope transaction = DataContext.Current.BeginTransaction()) 
				{
					foreach (mcmd_TmpMetaFileRow row in rows) 
					{
						row.Delete();
					}

					transaction.Commit();
				}
			}
		}

		/// <summary>
		/// Determines whether the specified file UID is temporary.
		/// </summary>
		/// <param name="FileUID">The file UID.</param>
		/// <returns>
		/// 	<c>true</c> if the specified file UID is temporary; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsTemporary(Guid FileUID) 
		{
			return 0 < mcmd_TmpMetaFileRow.List(FilterElement.EqualElement("FileUID", FileUID)).Length;
		}

		/// <summary>
		/// Gets the name of the file.
		/// </summary>
		/// <param name="FileUID">The file UID.</param>
		/// <returns>File Name.</returns>
		public static string GetFileName(Guid FileUID) 
		{
			// A UID is looked up in the temporary store first, then in the permanent store, where
			// a missing file throws FileNotExistsException.
			mcmd_TmpMetaFileRow[] rows = mcmd_TmpMetaFileRow.List(FilterElement.EqualElement("FileUID", FileUID));
			if (rows.Length == 1)
				return rows[0].FileName;
			else 
			{
				FileInfo fi = new FileInfo(FileUID);
				return fi.Name;
			}
		}

		/// <summary>
		/// Gets the type of the content.
		/// </summary>
		/// <param name="FileUID">The file UID.</param>
		/// <returns>Content Type.</returns>
		public static string GetContentType(Guid FileUID) 
		{
			mcmd_TmpMetaFileRow[] rows = mcmd_TmpMetaFileRow.List(FilterElement.EqualElement("FileUID", FileUID));
			if (rows.Length == 1) 
			{
				string contentTypeString = null;

				string contentTypeExtension = Path.GetExtension(rows[0].FileName);
				contentTypeExtension = contentTypeExtension.TrimStart('.');

				foreach (mcmd_MetaFileContentTypeRow contentTypeRow in mcmd_MetaFileContentTypeRow.List(
					new OrBlockFilterElement(
					FilterElement.EqualElement("Extension", contentTypeExtension),
					FilterElement.EqualElement("Extension", string.Empty))
					)) 
				{
					// Same content-type rule as FileInfo.ContentType: a non-empty match wins over
					// the empty-extension default.
					if (contentTypeString == null || contentTypeRow.Extension != string.Empty) 
					{
						contentTypeString = contentTypeRow.ContentTypeString;
					}
				}

				return contentTypeString;
			}
			else 
			{
				FileInfo fi = new FileInfo(FileUID);
				return fi.ContentType;
			}
		}

		/// <summary>
		/// Opens the specified file for read.
		/// </summary>
		/// <param name="FileUID">The file UID.</param>
		/// <returns>Stream.</returns>
		public static System.IO.Stream OpenRead(Guid FileUID) 
		{
			if (1 == mcmd_TmpMetaFileRow.List(FilterElement.EqualElement("FileUID", FileUID)).Length ) 
			{
				return new SqlBlobStream("mcmd_TmpMetaFile",
					"Body",
					SqlBlobAccess.Read,
					SqlHelper.SqlParameter("@FileUID", SqlDbType.UniqueIdentifier, FileUID)
					);
			}
			else 
			{
				return new SqlBlobStream("mcmd_MetaFile",
					"Body",
					SqlBlobAccess.Read,
					SqlHelper.SqlParameter("@FileUID", SqlDbType.UniqueIdentifier, FileUID)
					);
			}
		}
	}
}
