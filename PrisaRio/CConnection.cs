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

        public static SqlConnection GetConnection(string DbName, string UserId, string Password)
        {
            string text1 = "localhost";
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
            builder.DataSource = text1;
            builder.InitialCatalog = DbName ?? "";
            builder.PersistSecurityInfo = true;
            builder.UserID = UserId ?? "";
            builder.Password = Password ?? "";
            string connectionString = builder.ConnectionString;
            SqlConnection connection = new SqlConnection(connectionString);
            connection.Open();
            return connection;
        }

        public CConnection()
        {
        }
    }
}
