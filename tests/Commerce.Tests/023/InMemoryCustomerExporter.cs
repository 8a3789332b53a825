using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using EPiServer.Commerce.ODP;
using EPiServer.Commerce.ODP.Internal;
using EPiServer.Framework.Localization;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Customers;
using Microsoft.Extensions.Logging;

namespace Commerce.Tests.Part023
{
    /// <summary>
    /// The customer exporter over contacts made in memory instead of the customer tables: its paging methods, the
    /// exporter's own extension points, read <see cref="Contacts"/> (each with the time it last changed).
    /// </summary>
    internal sealed class InMemoryCustomerExporter : CustomerExporter
    {
        public InMemoryCustomerExporter(ODPJobOptions options, IServiceProvider serviceProvider, ILogger<CustomerExporter> logger, LocalizationService localizationService, IHttpClientFactory httpClientFactory)
            : base(options, serviceProvider, logger, localizationService, httpClientFactory)
        {
        }

        public List<CustomerContact> Contacts { get; } = new List<CustomerContact>();

        public Dictionary<CustomerContact, DateTime> Modified { get; } = new Dictionary<CustomerContact, DateTime>();

        public List<CustomerAddress> Addresses { get; } = new List<CustomerAddress>();

        public static CustomerContact Contact(string first, string last, string email)
        {
            var contact = CustomerContact.CreateInstance();
            contact.PrimaryKeyId = new PrimaryKeyId(Guid.NewGuid());
            contact.FirstName = first;
            contact.LastName = last;
            contact.FullName = first + " " + last;
            contact.Email = email;
            return contact;
        }

        protected override IEnumerable<CustomerContact> GetCustomers(int index, int pageSize) => Contacts.Skip(index).Take(pageSize).ToList();

        protected override IEnumerable<CustomerContact> GetCustomers(DateTime fromDate, DateTime toDate, int index, int pageSize) =>
            Contacts.Where(c => Modified.TryGetValue(c, out var modified) && modified >= fromDate && modified <= toDate).Skip(index).Take(pageSize).ToList();

        protected override IEnumerable<CustomerAddress> GetCustomerAddresses(IEnumerable<CustomerContact> customers) =>
            Addresses.Where(a => customers.Any(c => c.PrimaryKeyId == a.ContactId)).ToList();
    }
}
