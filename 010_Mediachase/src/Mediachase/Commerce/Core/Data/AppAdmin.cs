using System;
using System.Data;
using System.Data.Common;
using EPiServer.ServiceLocation;
using Mediachase.Commerce.Core.Dto;
using Mediachase.Data.Provider;
using Microsoft.Extensions.Options;

namespace Mediachase.Commerce.Core.Data
{
	/// <summary>
	/// Reads and writes the commerce applications (the Application table).
	/// </summary>
	internal static class AppAdmin
	{
		private const string SelectSql = "SELECT [ApplicationId], [Name], [IsActive] FROM [Application] WHERE [Name] = @Name";
		private const string UpdateSql = "UPDATE [Application] SET [Name] = @Name, [IsActive] = @IsActive WHERE [ApplicationId] = @ApplicationId";
		private const string InsertSql = "INSERT INTO [Application] ([ApplicationId], [Name], [IsActive]) VALUES (@ApplicationId, @Name, @IsActive)";
		private const string DeleteSql = "DELETE FROM [Application] WHERE [ApplicationId] = @ApplicationId";

		/// <summary>
		/// Loads the default application, named by <see cref="ApplicationOptions.DefaultApplicationName"/>.
		/// </summary>
		public static AppDto LoadApplicationDto()
		{
			return LoadApplicationDto(ServiceLocator.Current.GetInstance<IOptions<ApplicationOptions>>().Value.DefaultApplicationName);
		}

		/// <summary>
		/// Loads the application with the given name; the table is empty when there is none.
		/// </summary>
		public static AppDto LoadApplicationDto(string name)
		{
			var dto = new AppDto();
			var command = CoreDataHelper.CreateDataCommand();
			command.CommandType = CommandType.Text;
			command.CommandText = SelectSql;
			command.Parameters.Add(new DataParameter("Name", name, DataParameterType.NVarChar, 200));
			command.DataSet = dto;
			command.TableMapping = new[] { new DataTableMapping("Table", "Application") };
			DataService.LoadDataSet(command);
			dto.AcceptChanges();
			return dto;
		}

		/// <summary>
		/// Writes the added, changed and deleted application rows.
		/// </summary>
		public static void Save(AppDto dto)
		{
			foreach (AppDto.ApplicationRow row in dto.Application.Rows)
			{
				var command = CoreDataHelper.CreateDataCommand();
				command.CommandType = CommandType.Text;
				switch (row.RowState)
				{
					case DataRowState.Added:
						command.CommandText = InsertSql;
						break;
					case DataRowState.Modified:
						command.CommandText = UpdateSql;
						break;
					case DataRowState.Deleted:
						command.CommandText = DeleteSql;
						command.Parameters.Add(new DataParameter("ApplicationId", row["ApplicationId", DataRowVersion.Original], DataParameterType.UniqueIdentifier));
						DataService.ExecuteNonExec(command);
						continue;
					default:
						continue;
				}

				command.Parameters.Add(new DataParameter("ApplicationId", row.ApplicationId, DataParameterType.UniqueIdentifier));
				command.Parameters.Add(new DataParameter("Name", row.Name, DataParameterType.NVarChar, 200));
				command.Parameters.Add(new DataParameter("IsActive", row.IsActive, DataParameterType.Bit));
				DataService.ExecuteNonExec(command);
			}

			dto.AcceptChanges();
		}
	}
}
