/*
 * Checks the exact connection strings that each public builder produces, and a caller-defined
 * builder assembled from CsBuilder attributes. WindowsLogin and SqlLogin are format templates
 * whose {0} is the data source. Any added or renamed key breaks the expected text. The SQL
 * builders' expected keys run alphabetically, while CallerBuilder's follow declaration order.
 */
using System;
using CsBuilderApi.Sql;
using Xunit;

namespace CsBuilderApi.Tests
{
    /// <summary>
    /// A caller's own builder, with its own equal and separator strings.
    /// </summary>
    internal class CallerBuilder : CsBuilder
    {
        /// <summary>
        /// Passes ": " as the string between key and value and " | " between pairs. This yields
        /// "Host: srv | Mode: ReadOnly | Code: ab".
        /// </summary>
        public CallerBuilder() : base(": ", " | ")
        {
        }

        /// <summary>
        /// Required: building throws ArgumentException when Host is null or empty.
        /// </summary>
        [CsBuilderProperty("Host", IsRequired = true)]
        public string Host { get; set; } = "srv";

        /// <summary>
        /// Left out of the output whenever it equals ReadWrite, ignoring case.
        /// </summary>
        [CsBuilderProperty("Mode", DefaultString = "ReadWrite")]
        public string Mode { get; set; }

        /// <summary>
        /// Min and Max bound the string's length: "ab" passes, "a" and "abcde" throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        [CsBuilderProperty("Code", Min = 2, Max = 4)]
        public string Code { get; set; }
    }

    /// <summary>
    /// One test for each public job of the library.
    /// </summary>
    public class JobTests
    {
        /// <summary>
        /// Internal so RuleTests can reuse it. The two-argument constructor defaults to the
        /// EntityFramework application name.
        /// </summary>
        internal const string WindowsLogin =
            "Application Name=EntityFramework;Data Source={0};Initial Catalog =db;Integrated Security=True;MultipleActiveResultSets=True";

        private const string SqlLogin =
            "Data Source={0};Initial Catalog =db;MultipleActiveResultSets=True;Password=pw;Persist Security Info=True;User ID=sa";

        [Fact]
        public void SqlWithWindowsAuthentication()
        {
            var builder = new CsBuilderSql("srv", "db");

            Assert.Equal(string.Format(WindowsLogin, "srv"), builder.ToString());
            // Both calls build the same text from the current property values.
            Assert.Equal(string.Format(WindowsLogin, "srv"), builder.CreateConnectionString());

            // An empty Password keeps Windows authentication; a login replaces it.
            builder.Password = "";
            Assert.Equal(string.Format(WindowsLogin, "srv"), builder.ToString());
            builder.User = "sa";
            Assert.DoesNotContain("Integrated Security", builder.ToString());
        }

        [Fact]
        public void SqlWithLogin()
        {
            Assert.Equal(string.Format(SqlLogin, "srv"), new CsBuilderSql("srv", "db", "sa", "pw").ToString());
        }

        [Fact]
        public void SqlExpressWithBothConstructors()
        {
            // The Express builder appends \SQLExpress to the server and otherwise matches
            // CsBuilderSql for both constructors.
            Assert.Equal(string.Format(WindowsLogin, @"srv\SQLExpress"), new CsBuilderSqlExpress("srv", "db").ToString());
            Assert.Equal(string.Format(SqlLogin, @"srv\SQLExpress"), new CsBuilderSqlExpress("srv", "db", "sa", "pw").ToString());
        }

        [Fact]
        public void SqlLocalDbAttachesTheFile()
        {
            // LocalDB writes no Initial Catalog and defaults to the MSSQLLocalDB instance. The
            // version argument picks another instance name.
            Assert.Equal(@"AttachDbFilename=C:\app.mdf;Data Source=(localdb)\MSSQLLocalDB;Integrated Security=True;MultipleActiveResultSets=True",
                new CsBuilderSqlLocalDb(@"C:\app.mdf").ToString());
            Assert.Equal(@"AttachDbFilename=C:\app.mdf;Data Source=(localdb)\v11.0;Integrated Security=True;MultipleActiveResultSets=True",
                new CsBuilderSqlLocalDb(@"C:\app.mdf", version: SqlLocalDbSupportedVersions.SqlV11).ToString());
        }

        [Fact]
        public void OptionalSettingsAreWritten()
        {
            // None drops the Application Name key. MultipleActiveResultSets = false removes that
            // key, whereas Enlist and Pooling set to false are written as False.
            var builder = new CsBuilderSql("srv", "db", SqlCommonStandardApplicationName.None)
            {
                EnableReadOnlyConnection = true,
                AuthenticationType = SqlCommonStandardAuthenticationTypes.SqlPassword,
                NetworkLibraryType = SqlCommonNetworkLibraryTypes.NamedPipes,
                InstanceName = "Sales",
                ConnectionTimeout = 30,
                PacketSize = 4096,
                Encrypt = true,
                Enlist = false,
                Pooling = false,
                MultipleActiveResultSets = false
            };

            Assert.Equal(@"ApplicationIntent=ReadOnly;Authentication=Sql Password;Connect Timeout=30;Data Source=srv\Sales;"
                + "Encrypt=True;Enlist=False;Initial Catalog =db;Integrated Security=True;Network Library=dbnmpntw;"
                + "Packet Size=4096;Pooling=False", builder.ToString());

            // A catalog of 129 characters exceeds its length limit. The check runs when the string
            // is built, not in the setter, so ToString throws.
            builder.InitialCatalog = new string('d', 129);
            Assert.Throws<ArgumentOutOfRangeException>(() => builder.ToString());
        }

        [Fact]
        public void CallersOwnBuilder()
        {
            var builder = new CallerBuilder { Mode = "ReadOnly", Code = "ab" };

            Assert.Equal("Host: srv | Mode: ReadOnly | Code: ab", builder.CreateConnectionString());

            // An empty string fails the required check just as null does.
            builder.Host = "";
            Assert.Throws<ArgumentException>(() => builder.ToString());
        }
    }
}
