using System.Collections.Generic;

namespace Mediachase.BusinessFoundation.Data.Business
{
	/// <summary>
	/// Взаимодействия с объектами в классическом CRUD режиме. Вызов метода производится через метод Invoke() класса Dispatcher.
	/// Методы должны поддерживаться классом, реализующим интерфейс IMetaObjectManager.
	/// Некоторые функции должны поддерживаться методом, обязательно должен быть установлен конвертор MetaObjectViewConverter, который
	/// устанавливает входную процедуру (начинается или заканчивается) и выходной объект (IEntity или MetaObject).
	/// Некоторые функции требуют обязательного наличия на входе объекта MappingDocument, устанавливается конвертором MappingDeclarationConverter.
	/// </summary>
	public static class RequestMethod
	{
		/// <summary>
		/// Стандартный метод для инициализации сущности. Эта функция возвращает сущность, инициализированную (но без сохранения) на основе метатипа.
		/// Входящий параметры (string) может быть именем мета-типа. Возвращается объект MetaObject, в котором ObjectState установлен в Create.
		/// Эта функция может использоваться для подготовки элемента к сохранению.
		/// </summary>
		public const string InitializeEntity = "InitializeEntity";
		/// <summary>
		/// Стандартный метод для создания. На вход принимает массив байтов. Этот массив байтов - является сериализованным объектом, который должен быть создан. 
		/// В методе происходит очистка данных у объекта, и только потом происходит save. На выходе - объект в сериализованном виде.
		/// </summary>
		public const string Create = "Create";
		/// <summary>
		/// Стандартный метод для обновления объекта. На вход принимает массив байтов. На выходе, без изменения, тоже массив байт. Происходит создание объекта из входного массива и сохранение новых данных
		/// </summary>
		public const string Update = "Update";
		/// <summary>
		/// Стандартный метод для удаления.
		/// </summary>
		public const string Delete = "Delete";
		/// <summary>
		/// Стандартный метод для загрузки. На вход принимает массив байтов. Этот массив байтов - является сериализованным объектом, который должен быть загружен. Происходит загрузка, конвертация
		/// в MetaObject и сериализация.
		/// </summary>
		public const string Load = "Load";
		/// <summary>
		/// Стандартный метод для работ со списком. На вход принимает массив байтов. Этот массив байтов - является сериализованным объектом, который должен быть закружен.
		/// Происходит загрузка, конвертация в EntityObject и сериализация. Этот метод может быть перегружен, так как зависит от Class Manager.
		/// </summary>
		public const string List = "List";
		/// <summary>
		/// Dispatcher method name for importing; like every constant here, the string is matched as
		/// a method name, so renaming it breaks callers that pass the literal.
		/// </summary>
		public const string Import = "Import";
		/// <summary>
		/// Создает документ (сущность) для последующего сохранения. На вход подается имя документа конфигурации, на выходе - EntityObject.
		/// </summary>
		public const string InitializeMappingDocument = "InitializeMappingDocument";

	}
}
