using System;
using Mediachase.BusinessFoundation.Data;
using Mediachase.Commerce.Security.SecurityProviders.Sql;
using Xunit;

namespace Commerce.Tests.Part010
{
    /// <summary>
    /// The rows of the customer security provider's tables (015_Security.sql) on the database stand-in: a new row
    /// saved, changed and saved again stays one row, which its key then deletes.
    /// </summary>
    [Collection("ServiceLocator")]
    public class SecurityTableRowTests
    {
        [Fact]
        public void A_new_role_permission_saved_then_changed_and_saved_again_is_one_row_with_the_change()
        {
            using (new CommerceDatabaseHost())
            {
                DataContext.Current = new DataContext(Commerce.Tests.Part015.DatabaseHost.ConnectionString);
                string role = "Role" + Guid.NewGuid().ToString("N").Substring(0, 8);
                var row = new RolePermissionRow { RoleName = role, Permission = "order:mng:view" };
                row.Update();
                row.Permission = "order:mng:edit";
                row.Update();

                var stored = Assert.Single(RolePermissionRow.List(new FilterElement(RolePermissionRow.ColumnRoleName, FilterElementType.Equal, role)));
                Assert.Equal(row.RolePermissionId, stored.RolePermissionId);
                Assert.Equal("order:mng:edit", stored.Permission);
            }
        }

        [Fact]
        public void A_new_role_assignment_saved_gets_its_key_is_updated_by_a_second_save_and_deleted_by_the_key()
        {
            using (new CommerceDatabaseHost())
            {
                DataContext.Current = new DataContext(Commerce.Tests.Part015.DatabaseHost.ConnectionString);
                Guid participant = Guid.NewGuid();
                var byParticipant = new FilterElement(Security_RoleAssignmentRow.ColumnRoleParticipant, FilterElementType.Equal, participant.ToString());
                var row = new Security_RoleAssignmentRow { RoleParticipant = participant, Role = "Viewer" };
                row.Update();
                row.Role = "Editor";
                row.Update();

                var stored = Assert.Single(Security_RoleAssignmentRow.List(byParticipant));
                Assert.Equal(row.SecurityRoleAssignmentId, stored.SecurityRoleAssignmentId);
                Assert.Equal("Editor", stored.Role);
                row.Delete();
                Assert.Empty(Security_RoleAssignmentRow.List(byParticipant));
            }
        }
    }
}
