namespace EPiServer.Commerce.Marketing
{
    /// <summary>
    /// The status a campaign or promotion has now.
    /// </summary>
    public enum CampaignItemStatus
    {
        /// <summary>Switched on and running now.</summary>
        Enabled,
        /// <summary>Switched off, or in a campaign that is switched off.</summary>
        Disabled,
        /// <summary>Switched on but not started yet.</summary>
        Pending,
        /// <summary>Switched on but ended.</summary>
        Expired
    }
}
