namespace EPiServer.Business.Commerce.Welvoria
{
    #region _Enums

    // Client service messages, for displaying a localized error message in the UI
    // Leave space for all cases before calling translate
    public enum ServiceMessage
    {
        /// <summary>
        /// Keys for localized UI errors; the message text comes from translation, not from these
        /// names.
        /// </summary>
        NewsletterInvalidEmail,
        NewsletterInvalidSecureCode,
        NewsletterOtherCase
    }

    public enum EncodeType
    {
        HtmlEncode,
        JavaScriptEncode
    }

	/// <summary>
	/// Asset groups used when bundling resources; values follow declaration order.
	/// </summary>
	public enum AssetGroup
	{
		SmallAssetGroup,
		MediumAssetGroup,
		ExternalResourceAssetGroup,
	}
    #endregion

    #region _Classes EditorHint/TagsAdvisor

    //--------------------------------------------------------------
    //  Summary // For On-Page Editing.
    //
    //  Description // When use EditorHint, shoud be <EDITORHINT = "ContentBox"> 
    //                 When use TagsAdvisor, shoud be <TAGSADVISOR = "ContentBox"> 
    //--------------------------------------------------------------
    public static class EditorHint
    {
        /// <summary>
        /// Same value as TagsAdvisor.ContentBox, matched by the EDITORHINT attribute on page
        /// properties.
        /// </summary>
        public const string ContentBox = "ContentBox";
    }

    public static class TagsAdvisor
    {
        public const string ContentBox = "ContentBox";
    }

    #endregion
}
