namespace Mediachase.Commerce.Plugins.Payment.Authorize
{
    /// <summary>
    /// The data of one card transaction handed to the gateway service: the invoice number and the card with its
    /// customer.
    /// </summary>
    internal class TransactionData
    {
        /// <summary>
        /// The card holder's details sent with a customer profile.
        /// </summary>
        internal class CardData
        {
            public string customerEMail;
            public string customerFirstName;
            public string customerLastName;
        }

        public string invoiceNum;
        public CardData card = new CardData();
    }
}
