// Stands in for the CMS host framework: runs the scripts of a schema update.
using System.Data.SqlClient;
using System.Text.RegularExpressions;

namespace EPiServer.Data.SchemaUpdates
{
    /// <summary>
    /// Runs a T-SQL script on a database, one batch at a time; batches are separated by lines holding only GO.
    /// </summary>
    public class ScriptExecutor
    {
        /// <summary>Runs <paramref name="script"/> on the database of <paramref name="connectionString"/>; the first failing batch throws.</summary>
        public virtual void ExecuteScript(string connectionString, string script)
        {
            using (var connection = new SqlConnection(connectionString))
            {
                connection.Open();
                foreach (var batch in Regex.Split(script, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    if (batch.Trim().Length == 0)
                        continue;
                    using (var command = new SqlCommand(batch, connection))
                    {
                        command.CommandTimeout = 0;
                        command.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
