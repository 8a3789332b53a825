namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// Settings for one run of the <see cref="IPromotionEngine"/>.
    /// </summary>
    public class PromotionEngineSettings
    {
    }
}
