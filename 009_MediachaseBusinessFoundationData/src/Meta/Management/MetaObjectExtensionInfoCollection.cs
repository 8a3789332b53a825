namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	[System.Serializable]
	public class MetaObjectExtensionInfoCollection : Collection<MetaObjectExtensionInfo>
	{
		public MetaObjectExtensionInfoCollection()
		{ }

		public void Remove(string name)
		{
			// Iterates backwards so RemoveAt does not skip items; removes every entry with the
			// name.
			for (int i = Count - 1; i >= 0; i--)
				if (this[i].Name == name)
					RemoveAt(i);
		}
	}
}
