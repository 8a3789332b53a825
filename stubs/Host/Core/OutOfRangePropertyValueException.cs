// Stands in for the CMS host framework: thrown when a property is set to a value outside its range.
using System;

namespace EPiServer.Core
{
    [Serializable]
    public class OutOfRangePropertyValueException : EPiServerException
    {
        public OutOfRangePropertyValueException(string propertyName, string lowerBound, string upperBound)
            : base("The value of " + propertyName + " must be between " + lowerBound + " and " + upperBound + ".")
        {
        }
    }
}
