using System;
using Mediachase.Commerce.Marketing.Data;
using Mediachase.Commerce.Marketing.Dto;

namespace Mediachase.Commerce.Marketing.Managers
{
    /// <summary>
    /// Represents a manager class for discount campaigns.
    /// </summary>
    /// <remarks>
    /// Campaigns are advertising units that can be configured to target usage with particular markets. For example, you
    /// could configure one campaign targeting online customers in Sweden, and another campaign targeting in-store
    /// customers in Norway.
    /// </remarks>
    /// <seealso cref="Mediachase.Commerce.Marketing.Dto.CampaignDto"/>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public static class CampaignManager
    {
        /// <summary>
        /// Gets a new campaign DTO which should be saved via <see cref="SaveCampaign(CampaignDto)"/>.
        /// </summary>
        /// <returns><see cref="CampaignDto"/></returns>
        public static CampaignDto GetCampaignDto()
        {
            // Reuses the id overload with 0, so a new campaign comes through the same loader path
            // as an existing one.
            return GetCampaignDto(0);
        }

        /// <summary>
        /// Gets the campaign associated with the specified campaignId.
        /// </summary>
        /// <param name="campaignId"></param>
        /// <returns>campaign dto</returns>
        public static CampaignDto GetCampaignDto(int campaignId)
        {
            CampaignDto dto = null;

            if (dto == null)
            {
                // A new CampaignAdmin is built on every call, so no loaded state is shared between
                // calls or with SaveCampaign.
                CampaignAdmin admin = new CampaignAdmin();
                admin.Load(campaignId);
                // Whatever the admin holds after Load is returned as is, with no further check
                // here.
                dto = admin.CurrentDto;
            }

            return dto;
        }

        /// <summary>
        /// Gets the campaign associated with the specified marketId.
        /// </summary>
        /// <param name="marketId"></param>
        /// <returns>campaign dto</returns>
        public static CampaignDto GetCampaignDto(string marketId)
        {
            CampaignDto dto = null;

            if (dto == null)
            {
                CampaignAdmin admin = new CampaignAdmin();
                // This follows the same flow as the id overload, but the admin loads by the market
                // identifier string.
                admin.Load(marketId);
                dto = admin.CurrentDto;
            }

            return dto;
        }
        
        /// <summary>
        /// Saves the passed campaign to the datastore.
        /// </summary>
        /// <param name="dto">Campaign to save</param>
        /// <exception cref="ArgumentNullException">dto cannot be null</exception>
        public static void SaveCampaign(CampaignDto dto)
        {
            if (dto == null)
            {
                // A null DTO is rejected before an admin is built, so the caller gets the
                // parameter name "dto".
                throw new ArgumentNullException("dto", string.Format("CampaignDto can not be null"));
            }

            // The admin is built around the caller's DTO, and Save works on that DTO.
            CampaignAdmin admin = new CampaignAdmin(dto);
            admin.Save();
        }
    }
}
