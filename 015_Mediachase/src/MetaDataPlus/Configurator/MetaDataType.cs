namespace Mediachase.MetaDataPlus.Configurator
{
	/// <summary>
	/// The type of a meta field's value; the number is the DataTypeId kept in the database. The SQL
	/// Server types come first, then the types this layer adds on top of them.
	/// </summary>
	public enum MetaDataType
	{
		BigInt = 0,
		Binary = 1,
		Bit = 2,
		Char = 3,
		DateTime = 4,
		Decimal = 5,
		Float = 6,
		Image = 7,
		Int = 8,
		Money = 9,
		NChar = 10,
		NText = 11,
		NVarChar = 12,
		Real = 13,
		UniqueIdentifier = 14,
		SmallDateTime = 15,
		SmallInt = 16,
		SmallMoney = 17,
		Text = 18,
		Timestamp = 19,
		TinyInt = 20,
		VarBinary = 21,
		VarChar = 22,
		Variant = 23,
		Numeric = 24,
		Sysname = 25,
		Integer = 26,
		Boolean = 27,
		Date = 28,
		Email = 29,
		URL = 30,
		ShortString = 31,
		LongString = 32,
		LongHtmlString = 33,
		DictionarySingleValue = 34,
		DictionaryMultiValue = 35,
		EnumSingleValue = 36,
		EnumMultiValue = 37,
		StringDictionary = 38,
		File = 39,
		ImageFile = 40,
		MetaObject = 41
	}
}
