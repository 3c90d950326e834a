/*
 * Builder for a LocalDB database attached from a file, with an enum choosing the instance name;
 * the default is SqlV12.
 */
namespace CsBuilderApi.Sql
{
    public class CsBuilderSqlLocalDb : CsBuilderSqlCommon
    {
        public CsBuilderSqlLocalDb(
            string localMdfFileAnPath,
            SqlCommonStandardApplicationName standardApplicationName = SqlCommonStandardApplicationName.None,
            SqlLocalDbSupportedVersions version = SqlLocalDbSupportedVersions.SqlV12
            )
        {
            SetApplicationName(standardApplicationName);
            AttachDbFilename = localMdfFileAnPath;
            SetSqlVersion(version);
            DataSource = "(localdb)";
            IntegratedSecurity = true;
        }

        /// <summary>
        /// A null or empty path drops this key, since the attribute sets no default, bounds or
        /// required flag.
        /// </summary>
        [CsBuilderProperty("AttachDbFilename")]
        public string AttachDbFilename { get; set; }
    }

    public enum SqlLocalDbSupportedVersions
    {
        Express,
        SqlV10,
        SqlV11,
        SqlV12
    }
}
