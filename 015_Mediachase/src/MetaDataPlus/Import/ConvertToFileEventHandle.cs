namespace Mediachase.MetaDataPlus.Import
{
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="Mediachase.MetaDataPlus.Import.MetaObjectResolverEventArgs"/> instance containing the event data.</param>
    public delegate void ConvertToFileEventHandle(object sender, MetaObjectResolverEventArgs e);
}
