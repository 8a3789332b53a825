namespace Mediachase.Commerce.Assets
{
	/// <summary>
	/// Only tags the element with the PDF card; no file data is read.
	/// </summary>
	public class PdfFolderElementExtension : IFolderElementExtension
	{
		#region Constants
		public const string ConstCardName = "PdfFolderElement";
		#endregion

		#region IFolderElementExtension Members

		public void Initialize(Commerce.Assets.Configuration.FolderElementExtensionElement param)
		{
		}

		public void Process(FolderElementEntity element)
		{
			element.Card = ConstCardName;
		}
		#endregion
	}
}
