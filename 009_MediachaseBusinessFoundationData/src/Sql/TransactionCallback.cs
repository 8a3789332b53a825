namespace Mediachase.BusinessFoundation.Data.Sql
{
	/// <summary>
	/// Represents delegate for transaction callback. If registered, this callback is executed when transaction completes.
	/// </summary>
	/// <param name="isSuccessful">If set to <c>true</c> then transaction was successfull.</param>
	/// <param name="state">The state that was passed to <see cref="DataContext.RegisterTransactionCallback"/> method.</param>
	public delegate void TransactionCallback(bool isSuccessful, object state);
}
