using System;
using System.Data;
using System.Data.Common;
using Mediachase.Commerce.Core.Data;
using Mediachase.Commerce.Marketing.Dto;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Marketing.Managers
{
    /// <summary>
    /// Reads the promotions of the legacy marketing system.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public static class PromotionManager
    {
        /// <summary>
        /// Gets every promotion, with its display names by language.
        /// </summary>
        public static PromotionDto GetPromotionDto()
        {
            var dto = new PromotionDto();
            var command = CoreDataHelper.CreateDataCommand();
            command.CommandText = "calretec_Promotion";
            command.DataSet = dto;
            command.TableMapping = new[] { new DataTableMapping("Table", "Promotion"), new DataTableMapping("Table1", "PromotionLanguage") };
            DataService.LoadDataSet(command);
            return dto;
        }

        /// <summary>
        /// Gets how often each promotion has been used.
        /// </summary>
        public static DataTable GetPromotionUsageStatistics()
        {
            var command = CoreDataHelper.CreateDataCommand();
            command.CommandText = "calretec_PromotionUsageStatistics";
            return DataService.LoadTable(command);
        }
    }
}
