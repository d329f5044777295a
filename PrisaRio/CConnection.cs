/*
 * Opens SQL Server connections to localhost with a SQL login; the shorter overloads default the
 * database to Web and the user to sa.
 */
namespace PrisaRio
{
    using System.Data.SqlClient;

    public class CConnection
    {
        public static SqlConnection GetConnection(string Password)
        {
            return GetConnection("Web", "sa", Password);
        }

        public static SqlConnection GetConnection(string DbName, string Password)
        {
            return GetConnection(DbName, "sa", Password);
        }

        /// <summary>
        /// Null arguments become empty strings. The connection is returned already open and is
        /// owned by the caller, and Open throws if the server cannot be reached.
        /// </summary>
        public static SqlConnection GetConnection(string DbName, string UserId, string Password)
        {
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = "localhost";
            builder.InitialCatalog = DbName ?? "";
            builder.PersistSecurityInfo = true;
            builder.UserID = UserId ?? "";
            builder.Password = Password ?? "";
            SqlConnection connection = new SqlConnection(builder.ConnectionString);
            connection.Open();
            return connection;
        }

        public CConnection()
        {
        }
    }
}
