using System;
using System.Data;
using System.Data.Common;
using Mediachase.Commerce.Core.Data;
using Mediachase.Commerce.Marketing.Dto;
using Mediachase.Data.Provider;

namespace Mediachase.Commerce.Marketing.Data
{
    /// <summary>
    /// Loads and saves the campaigns of the legacy marketing system.
    /// </summary>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class CampaignAdmin
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CampaignAdmin"/> class with an empty DTO.
        /// </summary>
        public CampaignAdmin() : this(new CampaignDto())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CampaignAdmin"/> class around the given DTO.
        /// </summary>
        public CampaignAdmin(CampaignDto dto)
        {
            CurrentDto = dto;
        }

        /// <summary>
        /// Gets the DTO this admin loads into and saves from.
        /// </summary>
        public CampaignDto CurrentDto { get; }

        /// <summary>
        /// Loads the campaign with the given id; 0 loads every campaign.
        /// </summary>
        public void Load(int campaignId)
        {
            var command = CreateLoadCommand("calretec_Campaign");
            command.Parameters.Add(new DataParameter("CampaignId", campaignId, DataParameterType.Int));
            DataService.LoadDataSet(command);
        }

        /// <summary>
        /// Loads the campaigns of the given market.
        /// </summary>
        public void Load(string marketId)
        {
            var command = CreateLoadCommand("calretec_CampaignByMarket");
            command.Parameters.Add(new DataParameter("MarketId", marketId, DataParameterType.NVarChar, 8));
            DataService.LoadDataSet(command);
        }

        /// <summary>
        /// Writes the added, changed and deleted campaigns.
        /// </summary>
        public void Save()
        {
            foreach (CampaignDto.CampaignRow row in CurrentDto.Campaign.Rows)
            {
                if (row.RowState == DataRowState.Unchanged || row.RowState == DataRowState.Detached)
                {
                    continue;
                }

                var command = CoreDataHelper.CreateDataCommand();
                if (row.RowState == DataRowState.Deleted)
                {
                    command.CommandText = "calretec_CampaignDelete";
                    command.Parameters.Add(new DataParameter("CampaignId", row["CampaignId", DataRowVersion.Original], DataParameterType.Int));
                }
                else
                {
                    command.CommandText = "calretec_CampaignSave";
                    command.Parameters.Add(new DataParameter("CampaignId", row.CampaignId, DataParameterType.Int));
                    command.Parameters.Add(new DataParameter("Name", row.Name, DataParameterType.NVarChar, 50));
                }
                DataService.ExecuteNonExec(command);
            }

            CurrentDto.AcceptChanges();
        }

        private DataCommand CreateLoadCommand(string storedProcedure)
        {
            var command = CoreDataHelper.CreateDataCommand();
            command.CommandText = storedProcedure;
            command.DataSet = CurrentDto;
            command.TableMapping = new[] { new DataTableMapping("Table", "Campaign") };
            return command;
        }
    }
}
