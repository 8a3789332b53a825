namespace Mediachase.BusinessFoundation
{
	public enum LayoutType
	{
		/// <summary>
		/// Values are explicit and may be persisted; append new ones at the end.
		/// </summary>
		ObjectCreate = 0,
		ObjectView = 1,
		ObjectEdit = 2,
		ObjectViewList = 3,
		MetaViewEdit = 4,
		MetaClassView = 5,
		MetaViewShow = 6,
		QuickTracking = 7,
		Custom = 8,
		EntityView = 9,
		EntityEdit = 10,
		/// <summary>
		/// The whole form of a dialog, found by the name "Full".
		/// </summary>
		Full = 11,
		/// <summary>
		/// The plain form of an object shown in a list of objects.
		/// </summary>
		Normal = 12
	}
}
