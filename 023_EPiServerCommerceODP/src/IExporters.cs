using System;
using System.Collections.Generic;
using EPiServer.Commerce.ODP.Internal.Models;

namespace EPiServer.Commerce.ODP
{
    /// <summary>
    /// Exports the catalog entries: all of them, or those changed between two dates.
    /// </summary>
    public interface IProductExporter
    {
        ExportResult Export(Action<string> uiNotifier);

        ExportResult Export(DateTime fromDate, DateTime toDate, Action<string> uiNotifier);
    }

    /// <summary>
    /// Exports the customers: all of them, or those changed between two dates.
    /// </summary>
    public interface ICustomerExporter
    {
        ExportResult Export(Action<string> uiNotifier);

        ExportResult Export(DateTime fromDate, DateTime toDate, Action<string> uiNotifier);
    }

    /// <summary>
    /// Exports the purchase orders: all of them, or those changed between two dates.
    /// </summary>
    public interface IOrderExporter
    {
        ExportResult Export(Action<string> uiNotifier);

        ExportResult Export(DateTime fromDate, DateTime toDate, Action<string> uiNotifier);
    }

    /// <summary>
    /// Registered by a site to add its own fields to the platform's products object.
    /// </summary>
    public interface IProductCustomFieldsHandler
    {
        IEnumerable<SchemaObjectCreateField> CreateFields();
    }

    /// <summary>
    /// Registered by a site to add its own fields to the platform's customers object.
    /// </summary>
    public interface ICustomerCustomFieldsHandler
    {
        IEnumerable<SchemaObjectCreateField> CreateFields();
    }
}
