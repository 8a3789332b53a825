/*
 * Copies values between an ActivityFlowContext and the public properties, marked with
 * ActivityFlowContextPropertyAttribute, of a flow or activity, finding them by reflection on the
 * model's runtime type. RegisterProperties pulls each marked property's value out of the context
 * by name and assigns it to the model. PersistPropertyValue writes the model's current values back
 * into the context under the same names. Both directions filter through HasPropertyAttribute, so
 * the same set of properties moves each way.
 */
using Mediachase.Commerce.Engine;
using System;
using System.Linq;
using System.Reflection;
using EPiServer.Logging;
using Mediachase.Commerce.WorkflowCompatibility;

namespace Mediachase.Commerce.Extensions
{
    /// <remarks>
    /// This class is no longer used. Will be removed in the next major version.
    /// </remarks>
	[Obsolete("This class is no longer used. Will be removed in the next major version.", false)]
    internal static class ActivityFlowExtensions
    {
        #region Fields

        [NonSerialized]
        private static readonly ILogger _log = LogManager.GetLogger(typeof(ActivityFlowExtensions));

        #endregion

        /// <summary>
        /// Registers properties associated with ActivityFlowContext instance on a model.
        /// </summary>
        public static void RegisterProperties(this ActivityFlow activityFlow, ActivityFlowContext context)
        {
            RegisterObjectProperties(activityFlow, context);
        }

        /// <summary>
        /// Registers properties associated with ActivityFlowContext instance on a model.
        /// </summary>
        public static void RegisterProperties(this Activity activity, ActivityFlowContext context)
        {
            RegisterObjectProperties(activity, context);
        }

        /// <summary>
        /// Registers the properties of type ActivityFlowContextPropertyAttribute in the ActivityFlowContext.
        /// </summary>
        public static void PersistPropertyValue(this Activity activity, ActivityFlowContext context)
        {
            PersistObjectPropertyValue(activity, context);
        }

        /// <summary>
        /// For each marked property, the context is asked for a value by property name, declared
        /// type and model type. The result is assigned even when it is null, so a property can be
        /// reset to null.
        /// </summary>
        private static void RegisterObjectProperties(object model, ActivityFlowContext context)
        {
            // The guard keeps the begin-method entry, with its model and context arguments, from
            // being built unless debug logging is on.
            if (_log.IsDebugEnabled())
            {
                _log.DebugBeginMethod(nameof(RegisterObjectProperties), model, context);
            }

            var type = model.GetType();
            foreach (var prop in type.GetProperties().Where(p => HasPropertyAttribute(p)))
            {
                var value = context.Register(prop.Name, prop.PropertyType, type);
                if (value == null)
                {
                    _log.Debug("Setting null value to a model which type is {0}", type.FullName);
                }
                else
                {
                    _log.Debug("Setting value of property '{0}' which type is {1} to a model which type is {2}", prop.Name, value.GetType().FullName, type.FullName);
                }
                // SetValue throws if the property has no setter or if the value does not fit the
                // property type.
                prop.SetValue(model, value);
            }
        }

        private static bool HasPropertyAttribute(PropertyInfo p)
        {
            return p.IsDefined(typeof(ActivityFlowContextPropertyAttribute), true);
        }

        private static void PersistObjectPropertyValue(object model, ActivityFlowContext context)
        {
            foreach (var prop in model.GetType().GetProperties().Where(p => HasPropertyAttribute(p)))
            {
                // The value read here is stored under the same name that RegisterObjectProperties
                // later looks up, so a persisted value can be registered back onto a model.
                context.SetValue(prop.Name, prop.GetValue(model));
            }
        }
    }
}
