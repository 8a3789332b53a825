using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Mediachase.Commerce.Security;
using Xunit;

#pragma warning disable 618 // the single sign-on service is obsolete and still public

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// The single sign-on ticket service on the database stand-in, with the ticket service, its shared secret and a
    /// ticket lifetime of three seconds from the test configuration.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SingleSignOnTests
    {
        [Fact]
        public void A_ticket_made_for_a_user_is_valid_for_its_application_once_and_neither_for_another_user_nor_once_expired()
        {
            using (new CommerceDatabaseHost("ReadWrite"))
            {
                // The service reads its connection string from the program's configuration file, which Mono's System.Web
                // replaces in a program that is no hosted application.
                var service = SingleSignOnService.Current;
                string application = null;
                string Ticket() => Part007.OrderCommandTests.WithApplicationConfiguration(() => service.GetTicket("ann", "Storefront"));
                bool Validate(string ticket, string user) => Part007.OrderCommandTests.WithApplicationConfiguration(
                    () => service.ValidateTicket(service.EncryptTicket(ticket, "test-secret"), user, out application));

                string first = Ticket();
                Assert.True(Validate(first, "ann"));
                Assert.Equal("Storefront", application);
                Assert.False(Validate(first, "ann"));
                Assert.Null(application);

                string second = Ticket();
                Assert.False(Validate(second, "bob"));
                Thread.Sleep(3000);
                Assert.False(Validate(second, "ann"));
            }
        }

        [Fact]
        public void Tickets_encrypted_at_once_on_many_threads_by_the_shared_service_each_get_the_hash_they_get_alone()
        {
            var service = SingleSignOnService.Current;
            var tickets = Enumerable.Range(0, 20000).Select(i => "TICKET" + i).ToArray();
            var alone = tickets.Select(t => service.EncryptTicket(t, "test-secret")).ToArray();
            var together = new string[tickets.Length];
            Parallel.For(0, tickets.Length, new ParallelOptions { MaxDegreeOfParallelism = 8 }, i => together[i] = service.EncryptTicket(tickets[i], "test-secret"));
            Assert.Equal(alone, together);
        }
    }
}
