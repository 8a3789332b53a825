/*
 * Base class for Commerce Manager command handlers. It resolves the purchase order, shipment and
 * payment plan processors from the service locator on first use and caches them per instance. It
 * also loads the list of permission types once. Enablement checks the permissions that the command
 * parameters require against the current principal. Invoke does nothing here, so subclasses supply
 * the actual action.
 */
using EPiServer.Commerce.Order;
using EPiServer.DataAbstraction;
using EPiServer.ServiceLocation;
using EPiServer.Security;
using Mediachase.BusinessFoundation;
using Mediachase.Commerce.Security;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mediachase.Commerce.Manager.Apps.Core.CommandHandlers.Common
{
    public class CommandHandlerBase : ICommandEnableHandler, ICommand
    {
        protected IPurchaseOrderProcessor PurchaseOrderProcessor
        {
            get
            {
                // The processor is resolved on first access and kept in the field, so later reads
                // return the same instance. The same pattern is used for the shipment and payment
                // plan processors.
                if (_purchaseOrderProcessor == null)
                {
                    _purchaseOrderProcessor = ServiceLocator.Current.GetInstance<IPurchaseOrderProcessor>();
                }

                return _purchaseOrderProcessor;
            }
        }

        protected IShipmentProcessor ShipmentProcessor
        {
            get
            {
                if (_shipmentProcessor == null)
                {
                    _shipmentProcessor = ServiceLocator.Current.GetInstance<IShipmentProcessor>();
                }

                return _shipmentProcessor;
            }
        }

        protected IPaymentPlanProcessor PaymentPlanProcessor
        {
            get
            {
                if (_paymentPlanProcessor == null)
                {
                    _paymentPlanProcessor = ServiceLocator.Current.GetInstance<IPaymentPlanProcessor>();
                }

                return _paymentPlanProcessor;
            }
        }

        /// <summary>
        /// The Injected wrapper resolves the repository from the container only when Service is
        /// read, which happens first inside PermissionTypes.
        /// </summary>
        public Injected<PermissionTypeRepository> PermissionTypeRepositoryInjected { get; set; }

        private IPurchaseOrderProcessor _purchaseOrderProcessor;
        private IShipmentProcessor _shipmentProcessor;
        private IPaymentPlanProcessor _paymentPlanProcessor;
        private IEnumerable<PermissionType> _permissionTypes;

        /// <summary>
        /// The repository list is fetched once and reused for this handler's lifetime, so
        /// permission types added afterwards are not seen by this instance.
        /// </summary>
        public IEnumerable<PermissionType> PermissionTypes => _permissionTypes ?? (_permissionTypes = PermissionTypeRepositoryInjected.Service.List());

        protected virtual SecurityScope GetSecurityScope(object sender, object element)
        {
            // The base handler defines no security scope. Subclasses override this to supply one.
            return null;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enable.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="element">The element.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is enable; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool IsEnable(object sender, object element)
        {
            CommandParameters p = element as CommandParameters;

            // Any element that is not CommandParameters, including null, leaves the command
            // enabled.
            if (p == null)
                return true;

            var grantedPermissions = CommandHandlerHelper.GetSecurityPermissionsFromCommandParameters(p);
            // A null permission set means nothing is required, so the command is enabled.
            // Otherwise the current principal must hold the returned permissions.
            return grantedPermissions == null || PrincipalInfo.Current.IsPermitted(grantedPermissions);
        }

        /// <summary>
        /// Invokes the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="element">The element.</param>
        public virtual void Invoke(object sender, object element)
        {
        }

        /// <summary>
        /// Gets the type of the permission.
        /// </summary>
        /// <param name="permission">The permission.</param>
        /// <returns></returns>
        protected virtual PermissionType GetPermissionType(string permission)
        {
            // The name match is ordinal and case-sensitive. It returns null when no type matches
            // and throws if two types share the name.
            return PermissionTypes.SingleOrDefault(p => p.Name.Equals(permission));
        }
    }
}
