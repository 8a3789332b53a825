/*
 * Holds a name, property type and owner type that cannot change after construction; the private
 * constructor means instances come only from Register, which creates a new object on each call
 * without checking for or keeping earlier registrations.
 */
using System;
using System.Workflow.ComponentModel;

namespace Mediachase.Commerce.WorkflowCompatibility
{
    [Obsolete("This class is no longer used. Using ActivityFlowContextProperty attribute instead. Will remain at least until October 2016.")]
    public sealed class DependencyProperty
    {
        public string Name { get; private set; }
        public Type PropertyType { get; private set; }
        public Type OwnerType { get; private set; }

        private DependencyProperty(string name, Type propertyType, Type ownerType)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
        }

        public static WorkflowCompatibility.DependencyProperty Register(string name, Type propertyType, Type ownerType)
        {
            return new WorkflowCompatibility.DependencyProperty(name, propertyType, ownerType);
        }
    }
}
