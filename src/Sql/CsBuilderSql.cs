/*
 * SQL Server builders preset for a named server and database, using either integrated security or
 * a user name and password.
 */
namespace CsBuilderApi.Sql
{
    /// <summary>
    /// ConnectionstringBuilder for Microsoft Sql Database
    /// </summary>
    public class CsBuilderSql: CsBuilderSqlCommon
    {
        public CsBuilderSql(string serverNameOrIp, string databaseName,SqlCommonStandardApplicationName standardApplicationName = SqlCommonStandardApplicationName.EntityFramework)
        {
            // Integrated security empties User and Password, so neither appears in the output.
            IntegratedSecurity = true;
            InitialCatalog = databaseName;
            DataSource = serverNameOrIp;
            SetApplicationName(standardApplicationName);
        }

        public CsBuilderSql(string serverNameOrIp, string databaseName, string userName, string password, SqlCommonStandardApplicationName standardApplicationName = SqlCommonStandardApplicationName.None)
        {
            InitialCatalog = databaseName;
            DataSource = serverNameOrIp;
            User = userName;
            Password = password;
            SetApplicationName(standardApplicationName);
            // Set after the credentials, which have already switched integrated security off.
            PersistSecurity = true;
        }


    }
}
