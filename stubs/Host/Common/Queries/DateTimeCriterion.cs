// Stands in for the CMS host framework: a date criterion. The parts set no value on it; they use it
// to name the property a query sorts on.
using System;

namespace EPiServer.Common.Queries
{
    [Serializable]
    public class DateTimeCriterion : CriterionBase
    {
    }
}
