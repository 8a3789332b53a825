/*
 * Creates and removes meta field types of data type Identifier and manages the identifier values
 * stored as mcmd_MetaIdentifierRow records. Create stores the numbering settings (Type, Mask,
 * MaskDigitLength, PeriodType, ReadOnly) as type attributes and registers the type inside a
 * meta-model edit scope. CreateItem expands date tokens in the field's mask, computes a period key
 * from the field's PeriodType and saves a new row in a transaction. UpdateItem, GetItem and
 * DeleteItem work on an existing row by its id.
 */
using System;
using System.Data;
using Mediachase.Data;
using System.Globalization;

namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public static class MetaIdentifier
	{
		public static MetaFieldType Create(string Name, string FriendlyName, MetaIdentifierType Type, MetaIdentifierPeriodType PeriodType, string IdentifierMask, bool ReadOnly)
		{
			// Uses a mask digit length of 5 when none is given.
			return Create(Name, FriendlyName, Type, PeriodType, IdentifierMask, 5, ReadOnly);
		}

		public static MetaFieldType Create(string Name, string FriendlyName, MetaIdentifierType Type, MetaIdentifierPeriodType PeriodType, string IdentifierMask, int MaskDigitLength, bool ReadOnly)
		{
			if (Name == null)
				throw new ArgumentNullException("Name");
			// A null FriendlyName is replaced by Name rather than rejected.
			if (FriendlyName == null)
				FriendlyName = Name;
			if (MaskDigitLength < 1)
				throw new ArgumentOutOfRangeException("MaskDigitLength");
			// The mask must be non-empty and contain at least one '#' digit placeholder, as in
			// 'INV-#'.
			if (IdentifierMask == null || IdentifierMask == String.Empty)
				throw new ArgumentNullException("IdentifierMask");
			if (IdentifierMask.IndexOf('#') == -1)
				throw new ArgumentException("IdentifierMask should include digit placeholder (#) char.", "IdentifierMask");

			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				MetaFieldType mft = new MetaFieldType(Name, FriendlyName, McDataType.Identifier);

				mft.Attributes.Add("Type", Type);
				mft.Attributes.Add("Mask", IdentifierMask);
				mft.Attributes.Add("MaskDigitLength", MaskDigitLength);
				mft.Attributes.Add("PeriodType", PeriodType);
				mft.Attributes.Add("ReadOnly", ReadOnly);

				// The new type takes its owner and access level from the edit scope opened above,
				// so it must be created inside that scope.
				mft.Owner = MetaClassManagerEditScope.Current.Owner;
				mft.AccessLevel = MetaClassManagerEditScope.Current.AccessLevel;

				DataContext.Current.MetaModel.RegisteredTypes.Add(mft);
				scope.SaveChanges();

				return mft;
			}
		}

		public static bool IsUsed(MetaFieldType type)
		{
			foreach (MetaClass mc in DataContext.Current.MetaModel.MetaClasses)
				foreach (MetaField field in mc.Fields)
					if (field.GetMetaType() == type)
						return true;

			return false;
		}

		public static void Remove(MetaFieldType type)
		{
			if (type.McDataType != McDataType.Identifier)
				throw new InvalidOperationException();
			// Refuses to remove a type that is not an Identifier type, or one that any meta class
			// field still uses.
			if (IsUsed(type))
				throw new InvalidOperationException("Type is used");

			using (MetaClassManagerEditScope scope = DataContext.Current.MetaModel.BeginEdit())
			{
				DataContext.Current.MetaModel.RegisteredTypes.Remove(type);
				scope.SaveChanges();
			}
		}

		public static MetaIdentifierValue CreateItem(MetaField field)
		{
			string mask = field.Attributes.GetValue<string>("Mask");

			// Tokens are replaced in this order, without zero padding: month 3 writes '3', not
			// '03'. QQ becomes the quarter, so month 5 gives (4 / 3) + 1 = 2.
			mask = mask.Replace("YYYY", DateTime.Now.Year.ToString());
			mask = mask.Replace("MM", DateTime.Now.Month.ToString());
			mask = mask.Replace("DD", DateTime.Now.Day.ToString());
			int quarter = ((DateTime.Now.Month - 1) / 3) + 1;
			mask = mask.Replace("QQ", quarter.ToString());

			return CreateItem(field, mask);
		}

		public static MetaIdentifierValue CreateItem(MetaField field, string userValue)
		{
			// Checks the field's original type, so a field whose original type is not Identifier
			// raises InvalidCastException before any row is built.
			if (field.GetOriginalMetaType().McDataType != McDataType.Identifier)
				throw new InvalidCastException();

			mcmd_MetaIdentifierRow idRow = new mcmd_MetaIdentifierRow();
			idRow.TypeName = field.TypeName;
			// The digit length and period type come from the field's own attributes and are cast
			// directly, so both must be present with the stored types.
			idRow.MaskLength = (int)field.Attributes["MaskDigitLength"];
			idRow.MetaClassName = field.MetaClass.Name;
			idRow.MetaFieldName = field.Name;
			idRow.PeriodKey = GetPeriodKey((MetaIdentifierPeriodType)field.Attributes["PeriodType"]);
			idRow.Value = userValue;

			using (TransactionScope scope = DataContext.Current.BeginTransaction())
			{
				idRow.Update();
				scope.Commit();
			}

			// The id and value are read from the row after it has been saved.
			return new MetaIdentifierValue(idRow.IdentifierId, idRow.Value);
		}

		private static string GetPeriodKey(MetaIdentifierPeriodType periodType)
		{
			// Formats with the invariant culture. Quarter gives the year, a hyphen and the quarter
			// number; Month and Day pad to two digits, so month 3 ends in '-03'. Any other period
			// type yields an empty key.
			DateTime now = DateTime.Now;
			switch (periodType)
			{
				case MetaIdentifierPeriodType.Year:
					return now.Year.ToString();
				case MetaIdentifierPeriodType.Quarter:
					return string.Format(CultureInfo.InvariantCulture, "{0}-{1}", now.Year, ((now.Month - 1) / 3 + 1));
				case MetaIdentifierPeriodType.Month:
					return string.Format(CultureInfo.InvariantCulture, "{0}-{1:00}", now.Year, now.Month);
				case MetaIdentifierPeriodType.Day:
					return string.Format(CultureInfo.InvariantCulture, "{0}-{1:00}-{2:00}", now.Year, now.Month, now.Day);
				default:
					return string.Empty;
			}
		}

		public static void UpdateItem(MetaIdentifierValue value)
		{
			// Loads the row by Handle, replaces only its Value and saves it; unlike CreateItem, no
			// transaction scope is opened here.
			mcmd_MetaIdentifierRow idRow = new mcmd_MetaIdentifierRow(value.Handle);

			idRow.Value = value.Value;

			idRow.Update();
		}

		public static MetaIdentifierValue GetItem(int id)
		{
			mcmd_MetaIdentifierRow idRow = new mcmd_MetaIdentifierRow(id);

			return new MetaIdentifierValue(id, idRow.Value);
		}

		public static void DeleteItem(int id)
		{
			mcmd_MetaIdentifierRow.Delete(id);
		}
	}
}
