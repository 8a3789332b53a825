namespace EPiServer.Business.Commerce.Objects
{
    /// <summary>
    /// The rating of a product as the storefront's services hand it on.
    /// </summary>
    public class RatingMessage
    {
        /// <summary>
        /// The average of the ratings given, from 0 to 5.
        /// </summary>
        public double AverageValue { get; set; }
    }
}
