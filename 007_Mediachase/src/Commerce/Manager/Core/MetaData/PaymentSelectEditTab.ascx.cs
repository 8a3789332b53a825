namespace Mediachase.Commerce.Manager.Core.MetaData
{
	/// <summary>
	/// The meta-data tab of the payment method selection: the edit tab of a new payment's meta fields, whose editors
	/// are cleared when another payment method (and so another payment class) is chosen.
	/// </summary>
	public class PaymentSelectEditTab : EditTab
	{
		/// <summary>
		/// Removes the editors of the payment class shown before.
		/// </summary>
		public void ClearMetaControls()
		{
			Controls.Clear();
		}
	}
}
