/*
 * Meta class attribute names: a card flag with its owner class, and a bridge flag with its two
 * reference names.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public static class MetaClassAttribute
	{
		public const string IsCard = "IsCard";

		public const string CardOwnerMetaClass = "OwnerMetaClass";

		public const string IsBridge = "IsBridge";
		public const string BridgeRef1Name = "BridgeRef1Name";
		public const string BridgeRef2Name = "BridgeRef2Name";
	}
}
