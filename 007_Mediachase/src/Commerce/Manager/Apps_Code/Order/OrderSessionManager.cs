using System;
using System.Web;
using EPiServer.Commerce.Order;
using Mediachase.Commerce.Orders;
using Mediachase.Commerce.Orders.Managers;

namespace Mediachase.Commerce.Manager.Apps_Code.Order
{
    /// <summary>
    /// Keeps the order groups being edited in the user's session: a stored order group under its id, and a new
    /// one (id 0, or an exchange order of a return form) under its parent order group's id and the return form's id.
    /// </summary>
    public static class OrderSessionManager
    {
        private const string KeyPattern = "OrderGroupObject:{0}:{1}";

        /// <summary>
        /// Keeps the order group in the session under its id.
        /// </summary>
        public static void SetOrderGroupObject(IOrderGroup orderGroup)
        {
            HttpContext.Current.Session[GetKey(orderGroup.OrderLink.OrderGroupId, 0)] = orderGroup;
        }

        /// <summary>
        /// Gets the order group the session keeps under the id, or null.
        /// </summary>
        public static OrderGroup GetOrderGroupObject(int orderGroupId)
        {
            return GetNewOrderGroupObject(orderGroupId, 0);
        }

        /// <summary>
        /// Gets the order group the session keeps for the parent order group and return form, or null.
        /// </summary>
        public static OrderGroup GetNewOrderGroupObject(int parentOrderGroupId, int returnFormId)
        {
            var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            return session == null ? null : session[GetKey(parentOrderGroupId, returnFormId)] as OrderGroup;
        }

        /// <summary>
        /// Forgets the order group the session keeps under the id, unless the order group is in edit mode: its copy then
        /// holds the edits not yet saved (such as a pickup location's address a dialog added), which the next load finds.
        /// </summary>
        public static void ClearOrderGroupObject(int orderGroupId)
        {
            var session = HttpContext.Current == null ? null : HttpContext.Current.Session;
            Guid? editor;
            if (session != null && !OrderGroupLockManager.IsOrderGroupLocked(orderGroupId, out editor))
            {
                session.Remove(GetKey(orderGroupId, 0));
            }
        }

        private static string GetKey(int orderGroupId, int returnFormId)
        {
            return string.Format(KeyPattern, orderGroupId, returnFormId);
        }
    }
}
