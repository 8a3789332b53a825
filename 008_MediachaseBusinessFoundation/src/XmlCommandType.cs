/*
 * XML command kinds, numbered zero to five, with None last at five.
 */
namespace Mediachase.BusinessFoundation
{
	public enum XmlCommandType
	{
		ServerAction = 0,
		Navigate = 1,
		OpenWindow = 2,
		OpenFrameModalPopup = 3,
		ClientAction = 4,
		None = 5
	}
}
