/*
 * Contract for a license exposing identity, expiry, named property lookup, and loading from
 * license data text.
 */
using System;

namespace Mediachase.Licensing
{
	interface ILicense
	{
		string Id { get; }
		string Description { get; }
		DateTime Expires { get;	}
		bool Expired { get;	}
		object this[string name] { get;	}
		bool Load(string licenseData);
		bool LoadPropertiesForComponent(string componentId);
	}
}
