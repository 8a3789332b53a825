/*
 * Defines the marketing permission set as fixed PermissionType values, all in the "EPiCommerce"
 * group, and exposes each one twice: as a static readonly field for code that references the class
 * directly, and as an instance property for code that receives the class as a service. The class
 * is registered as a singleton and carries the PermissionTypes attribute, so callers that resolve
 * it from the container share one instance. Every instance property returns its matching static
 * field, so both routes yield the same object and any check compares identical group and name
 * pairs.
 */
#region

using System;
using EPiServer.DataAnnotations;
using EPiServer.Security;
using EPiServer.ServiceLocation;

#endregion

namespace Mediachase.Commerce.Marketing
{
    /// <summary>
    /// Class EPiServer permissions that are applicable to Mediachase.Net
    /// </summary>
    /// <seealso cref="T:EPiServer.DataAnnotations.PermissionTypes" />
    [ServiceConfiguration(Lifecycle = ServiceInstanceScope.Singleton)]
    [PermissionTypes]
    [Obsolete("Use promotion system in EPiServer.Commerce.Marketing instead. Will be removed in a future major release, but not earlier than August 2018.")]
    public class MarketingPermissions
    {
        /// <summary>
        /// Names follow "marketing:&lt;area&gt;:mng:&lt;action&gt;"; for example the campaigns view
        /// permission is group "EPiCommerce", name "marketing:campaigns:mng:view". Changing a
        /// string makes a different permission from the one before, so the group and name pair is
        /// the identity to keep stable.
        /// </summary>
        public static readonly PermissionType MarketingCampaignsView = new PermissionType("EPiCommerce", "marketing:campaigns:mng:view");
        public static readonly PermissionType MarketingCampaignsCreate = new PermissionType("EPiCommerce", "marketing:campaigns:mng:create");
        public static readonly PermissionType MarketingCampaignsEdit = new PermissionType("EPiCommerce", "marketing:campaigns:mng:edit");
        public static readonly PermissionType MarketingCampaignsDelete = new PermissionType("EPiCommerce", "marketing:campaigns:mng:delete");

        /// <summary>
        /// Promotions repeat the same four actions, view, create, edit and delete, with only the
        /// area part of the name changed.
        /// </summary>
        public static readonly PermissionType MarketingPromotionsView = new PermissionType("EPiCommerce", "marketing:promotions:mng:view");
        public static readonly PermissionType MarketingPromotionsCreate = new PermissionType("EPiCommerce", "marketing:promotions:mng:create");
        public static readonly PermissionType MarketingPromotionsEdit = new PermissionType("EPiCommerce", "marketing:promotions:mng:edit");
        public static readonly PermissionType MarketingPromotionsDelete = new PermissionType("EPiCommerce", "marketing:promotions:mng:delete");

        /// <summary>
        /// Segments follow the same four-action pattern under the area part "segments".
        /// </summary>
        public static readonly PermissionType MarketingSegmentsView = new PermissionType("EPiCommerce", "marketing:segments:mng:view");
        public static readonly PermissionType MarketingSegmentsCreate = new PermissionType("EPiCommerce", "marketing:segments:mng:create");
        public static readonly PermissionType MarketingSegmentsEdit = new PermissionType("EPiCommerce", "marketing:segments:mng:edit");
        public static readonly PermissionType MarketingSegmentsDelete = new PermissionType("EPiCommerce", "marketing:segments:mng:delete");

        /// <summary>
        /// Policies follow the same four-action pattern under the area part "policies".
        /// </summary>
        public static readonly PermissionType MarketingPoliciesView = new PermissionType("EPiCommerce", "marketing:policies:mng:view");
        public static readonly PermissionType MarketingPoliciesCreate = new PermissionType("EPiCommerce", "marketing:policies:mng:create");
        public static readonly PermissionType MarketingPoliciesEdit = new PermissionType("EPiCommerce", "marketing:policies:mng:edit");
        public static readonly PermissionType MarketingPoliciesDelete = new PermissionType("EPiCommerce", "marketing:policies:mng:delete");

        /// <summary>
        /// The Expr permissions use "expr" exactly as written as their area part, in the same
        /// four-action pattern.
        /// </summary>
        public static readonly PermissionType MarketingExprView = new PermissionType("EPiCommerce", "marketing:expr:mng:view");
        public static readonly PermissionType MarketingExprCreate = new PermissionType("EPiCommerce", "marketing:expr:mng:create");
        public static readonly PermissionType MarketingExprEdit = new PermissionType("EPiCommerce", "marketing:expr:mng:edit");
        public static readonly PermissionType MarketingExprDelete = new PermissionType("EPiCommerce", "marketing:expr:mng:delete");

        /// <summary>
        /// Unlike the other twenty fields, this name has no area or action part, so it stands apart
        /// from the four-action groups.
        /// </summary>
        public static readonly PermissionType MarketingTabView = new PermissionType("EPiCommerce", "marketing:tabviewpermission");

        /// <summary>
        /// Each property is read-only and returns the static field whose name adds "Marketing" in
        /// front, so CampaignsView returns MarketingCampaignsView; a new static field needs a
        /// matching property here to be reachable through the instance.
        /// </summary>
        public PermissionType CampaignsView { get { return MarketingCampaignsView; } }
        public PermissionType CampaignsCreate { get { return MarketingCampaignsCreate; } }
        public PermissionType CampaignsEdit { get { return MarketingCampaignsEdit; } }
        public PermissionType CampaignsDelete { get { return MarketingCampaignsDelete; } }

        public PermissionType PromotionsView { get { return MarketingPromotionsView; } }
        public PermissionType PromotionsCreate { get { return MarketingPromotionsCreate; } }
        public PermissionType PromotionsEdit { get { return MarketingPromotionsEdit; } }
        public PermissionType PromotionsDelete { get { return MarketingPromotionsDelete; } }

        public PermissionType SegmentsView { get { return MarketingSegmentsView; } }
        public PermissionType SegmentsCreate { get { return MarketingSegmentsCreate; } }
        public PermissionType SegmentsEdit { get { return MarketingSegmentsEdit; } }
        public PermissionType SegmentsDelete { get { return MarketingSegmentsDelete; } }

        public PermissionType PoliciesView { get { return MarketingPoliciesView; } }
        public PermissionType PoliciesCreate { get { return MarketingPoliciesCreate; } }
        public PermissionType PoliciesEdit { get { return MarketingPoliciesEdit; } }
        public PermissionType PoliciesDelete { get { return MarketingPoliciesDelete; } }

        public PermissionType ExprView { get { return MarketingExprView; } }
        public PermissionType ExprCreate { get { return MarketingExprCreate; } }
        public PermissionType ExprEdit { get { return MarketingExprEdit; } }
        public PermissionType ExprDelete { get { return MarketingExprDelete; } }

        /// <summary>
        /// Last of the twenty-one properties, pairing one-to-one with the twenty-one static fields
        /// above.
        /// </summary>
        public PermissionType TabView { get { return MarketingTabView; } }
    }
}
