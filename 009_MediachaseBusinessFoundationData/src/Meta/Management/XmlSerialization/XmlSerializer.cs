/*
 * Declares an internal class with no members, so it holds no state and no behaviour.
 */
using System.Runtime.Serialization.Formatters.Soap;
using System.Xml.Serialization;
using Mediachase.BusinessFoundation.Data.Meta;
using Mediachase.BusinessFoundation.Data.Meta.Management;

namespace Mediachase.BusinessFoundation.Data.Meta.Management.XmlSerialization
{
	/// <summary>
	/// Within this namespace, the bare name XmlSerializer refers to this class, not to
	/// System.Xml.Serialization.XmlSerializer.
	/// </summary>
	internal class XmlSerializer
	{
	}
}
