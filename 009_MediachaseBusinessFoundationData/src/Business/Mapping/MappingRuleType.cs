namespace Mediachase.BusinessFoundation.Data.Business.Mapping
{
	/// <summary>
	/// Тип преобразования
	/// </summary>
	public enum MappingRuleType
	{
		/// <summary>
		/// Тип не определен.
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Тип - скопировать значение ISourceValue в свойство объекта.
		/// </summary>
		CopyValue = 1,
		/// <summary>
		/// Тип - значение по-умолчанию. Присваивает значение по-умолчанию (считаются reference параметры).
		/// </summary>
		DefaultValue = 2,
		/// <summary>
		/// Тип - ссылка, которая устанавливается отдельно.
		/// </summary>
		Reference = 3
	}
}
