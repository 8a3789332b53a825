using System;
using System.Data;
using Mediachase.Commerce.Marketing.Dto;
using Mediachase.Commerce.Marketing.Managers;

namespace Mediachase.Commerce.Marketing.Objects
{
    /// <summary>
    /// Represents helper class for the marketing service.
    /// </summary>
    /// <remarks>
    /// It is not recommended to use this class directly, rather we suggest that
    /// you deal with the exposed DTO:s instead.
    /// 
    /// This class is primarily used during creation/editing of policies
    /// and promotions via the WebUI.
    /// </remarks>
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class MarketingHelper
    {
        /// <summary>
        /// The campaigns DTO available in this entity.
        /// </summary>
        CampaignDto _Campaigns = null;

        /// <summary>
        /// The expressions DTO available in this entity.
        /// </summary>
        ExpressionDto _Expressions = null;

        /// <summary>
        /// The policies DTO available in this entity.
        /// </summary>
        PolicyDto _Policies = null;

        /// <summary>
        /// The promotions DTO available in this entity.
        /// </summary>
        PromotionDto _Promotions = null;

        /// <summary>
        /// The segments DTO available in this entity.
        /// </summary>
        SegmentDto _Segments = null;

        /// <summary>
        /// The table containing usages for promotions.
        /// </summary>
        DataTable _Usage = null;

        /// <summary>
        /// Gets or sets the campaigns DTO.
        /// </summary>
        /// <value>The campaigns DTO available in this entity.</value>
        public CampaignDto Campaigns
        {
            get { return _Campaigns; }
            set { _Campaigns = value; }
        }

        /// <summary>
        /// Gets or sets the expressions DTO.
        /// </summary>
        /// <value>The expressions DTO available in this entity.</value>
        public ExpressionDto Expressions
        {
            get { return _Expressions; }
            set { _Expressions = value; }
        }

        /// <summary>
        /// Gets or sets the policies DTO.
        /// </summary>
        /// <value>The policies DTO available in this entity.</value>
        public PolicyDto Policies
        {
            get { return _Policies; }
            set { _Policies = value; }
        }

        /// <summary>
        /// Gets or sets the promotions DTO.
        /// </summary>
        /// <value>The promotions DTO available in this entity.</value>
        public PromotionDto Promotions
        {
            get { return _Promotions; }
            set { _Promotions = value; }
        }

        /// <summary>
        /// Gets or sets the segments DTO.
        /// </summary>
        /// <value>The segments DTO available in this entity.</value>
        public SegmentDto Segments
        {
            get { return _Segments; }
            set { _Segments = value; }
        }

        /// <summary>
        /// Gets or sets the usage table.
        /// </summary>
        /// <value>The table containing usages for promotions.</value>
        public DataTable Usage
        {
            get 
            {
                // Null means the statistics are not loaded yet. They are queried on the first read
                // and then reused. If the query returns null, every later read queries again.
                if (_Usage == null)
                {
                    _Usage = PromotionManager.GetPromotionUsageStatistics();
                }

                return _Usage; 
            }

            // Assigning a table skips the statistics query. Assigning null makes the next read run
            // the query again.
            set { _Usage = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MarketingHelper"/> class.
        /// </summary>
        /// <param name="campaigns">The campaigns DTO.</param>
        /// <param name="expressions">The expressions DTO.</param>
        /// <param name="policies">The policies DTO.</param>
        /// <param name="promotions">The promotions DTO.</param>
        /// <param name="segments">The segments DTO.</param>
        public MarketingHelper(CampaignDto campaigns, ExpressionDto expressions, PolicyDto policies, PromotionDto promotions, SegmentDto segments)
        {
            // The DTOs are stored as given, with no null check, so a null argument comes back as
            // null from its property. They are kept by reference, so changes made through the
            // caller's object and through this helper are the same changes. Usage is not taken
            // here and is left to load on first read.
            _Campaigns = campaigns;
            _Expressions = expressions;
            _Policies = policies;
            _Promotions = promotions;
            _Segments = segments;
        }
    }
}
