/*
 * Declares the assign, update and remove steps for a meta field's data source and validators; only
 * removal also takes the owning MetaClass.
 */
namespace Mediachase.BusinessFoundation.Data.Meta.Management
{
	public interface IMetaFieldInstaller
	{
		void AssignDataSource(MetaField field);
		void AssignValidators(MetaField field);
		void UpdateDataSource(MetaField field);
		void UpdateValidators(MetaField field);
		void RemoveDataSource(MetaClass owner, MetaField field);
		void RemoveValidators(MetaClass owner, MetaField field);
	}
}
