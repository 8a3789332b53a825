/*
 * Names ten kinds of XML structure, numbered explicitly from BusinessManager at zero to ListView
 * at nine.
 */
using System;

namespace Mediachase.BusinessFoundation
{
	/// <summary>
	/// XML Type
	/// </summary>
	public enum StructureType
	{
		BusinessManager = 0,
		Layout = 1,
		ListViewUI = 2,
		MetaView = 3,
		Navigation = 4,
		XmlResources = 5,
		View = 6,
		ViewGroup = 7,
		MetaViewMap = 8,
		ListView = 9
	}
}
