namespace EPiServer.Business.Commerce.Welvoria.Services
{
    /// <summary>
    /// Provides translations of language keys.
    /// </summary>
    public interface ILanguageManager
    {
        /// <summary>
        /// Translates the specified key.
        /// </summary>
        /// <param name="key">The language key.</param>
        /// <returns>The translated text.</returns>
        string Translate(string key);
    }
}
