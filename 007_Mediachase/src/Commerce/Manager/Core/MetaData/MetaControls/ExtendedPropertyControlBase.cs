/*
 * Base for controls that edit one meta field kept in an item's extended property bag. Subclasses
 * supply GetControlValue, UpdateExtendedItem writes that value under the field name, and
 * GetMetaFieldValue reads it back, giving null when no item is set.
 */
using System.Runtime.CompilerServices;
using EPiServer.Commerce.Storage;
using Mediachase.MetaDataPlus.Configurator;
using Mediachase.Web.Console.BaseClasses;
using Mediachase.Web.Console.Interfaces;
using System;

namespace Mediachase.Commerce.Manager.Core.MetaData.MetaControls
{
    public abstract class ExtendedPropertyControlBase : CoreBaseUserControl
    {
        public MetaField MetaField { get; set; }

        public IExtendedProperties ExtendedItem { get; set; }

        protected abstract object GetControlValue();

        public virtual void UpdateExtendedItem()
        {
            object controlValue = GetControlValue();
            // A null is rejected for fields that disallow nulls before anything is written, so the
            // stored property keeps its old value.
            if (!MetaField.AllowNulls && controlValue == null)
                throw new InvalidOperationException("Meta data " + MetaField.Name + " does not allow nulls.");
            ExtendedItem.Properties[MetaField.Name] = controlValue;
        }

        protected virtual object GetMetaFieldValue()
        {
            if (ExtendedItem != null)
                return ExtendedItem.Properties[MetaField.Name];
            return null;
        }
    }
}
