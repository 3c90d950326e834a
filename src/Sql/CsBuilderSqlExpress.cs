/*
 * SQL Server builders preset like CsBuilderSql but aimed at the SQLExpress instance on the given
 * server, using integrated security or a user name and password.
 */
namespace CsBuilderApi.Sql
{
    public class CsBuilderSqlExpress: CsBuilderSqlCommon
    {

        public CsBuilderSqlExpress(string serverNameOrIp, string databaseName, SqlCommonStandardApplicationName standardApplicationName = SqlCommonStandardApplicationName.EntityFramework)
        {
            IntegratedSecurity = true;
            InitialCatalog = databaseName;
            DataSource = serverNameOrIp;
            SetApplicationName(standardApplicationName);
            // Runs last in both constructors. The instance is appended to DataSource when the
            // string is built, giving "server\SQLExpress".
            SetSqlVersion(SqlLocalDbSupportedVersions.Express);
        }

        public CsBuilderSqlExpress(string serverNameOrIp, string databaseName, string userName, string password, SqlCommonStandardApplicationName standardApplicationName = SqlCommonStandardApplicationName.None)
        {
            InitialCatalog = databaseName;
            DataSource = serverNameOrIp;
            User = userName;
            Password = password;
            SetApplicationName(standardApplicationName);
            PersistSecurity = true;
            SetSqlVersion(SqlLocalDbSupportedVersions.Express);
        }


    }
}
