namespace Mediachase.BusinessFoundation.Data.Business.Mapping
{
	/// <summary>
	/// Тип сообщения об ошибке
	/// </summary>
	public enum MappingErrorType
	{
		/// <summary>
		/// Zero is the default, so an unset error type reads as unknown.
		/// </summary>
		UnknowError = 0,
		MappingDeclarationError = 1,
		SourceValueError = 2,
		MetaObjectCreation = 3
	}
}
