/*
 * Pins the rules that building rests on: numeric clamping, leaving out defaults, case-insensitive
 * default matching, length and required checks, rebuilding from scratch, and mapping enum settings
 * to their connection-string text. Most cases start from CsBuilderSql("srv", "db") and compare
 * against Plain, so any unexpected extra key shows up as a mismatch.
 */
using System;
using System.Collections.Generic;
using CsBuilderApi.Sql;
using Xunit;

namespace CsBuilderApi.Tests
{
    /// <summary>
    /// The rules, branches and error paths that the builders rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The unchanged output of CsBuilderSql("srv", "db"), built from the shared Windows-login
        /// template.
        /// </summary>
        private static readonly string Plain = string.Format(JobTests.WindowsLogin, "srv");

        /// <summary>
        /// Marks one property both defaulted and required, a combination the attribute rejects.
        /// </summary>
        private class DefaultAndRequired : CsBuilder
        {
            [CsBuilderProperty("Bad", DefaultString = "x", IsRequired = true)]
            public string Bad { get; set; }
        }

        /// <summary>
        /// Out-of-range numbers are clamped, not rejected: 40000 becomes 32768, 256 becomes 512 and
        /// 0 becomes 1. Values equal to their defaults (15, 8000, 100) write no key at all.
        /// </summary>
        [Theory]
        [InlineData(nameof(CsBuilderSql.ConnectionTimeout), 40000, "Connect Timeout=32768")]
        [InlineData(nameof(CsBuilderSql.PacketSize), 256, "Packet Size=512")]
        [InlineData(nameof(CsBuilderSql.MaxPoolSize), 0, "Max Pool Size=1")]
        [InlineData(nameof(CsBuilderSql.ConnectionTimeout), 15, null)]
        [InlineData(nameof(CsBuilderSql.PacketSize), 8000, null)]
        [InlineData(nameof(CsBuilderSql.MaxPoolSize), 100, null)]
        public void NumbersAreClampedAndDefaultsLeftOut(string property, int value, string expected)
        {
            var builder = new CsBuilderSql("srv", "db");
            // Reflection lets one test set any int property by its name.
            typeof(CsBuilderSql).GetProperty(property).SetValue(builder, value);

            if (expected == null)
                Assert.Equal(Plain, builder.ToString());
            else
                Assert.Contains(expected, builder.ToString());
        }

        [Fact]
        public void StringEqualToItsDefaultInAnyCaseIsLeftOut()
        {
            // "readwrite" matches the default "ReadWrite" and is dropped. Code is null and also
            // absent, leaving only Host.
            Assert.Equal("Host: srv", new CallerBuilder { Mode = "readwrite" }.ToString());
        }

        [Theory]
        [InlineData("a")]
        [InlineData("abcde")]
        public void StringOutsideItsLengthLimitsThrows(string code)
        {
            // Both sides of the 2 to 4 length range are tested: one character below and one above.
            Assert.Throws<ArgumentOutOfRangeException>(() => new CallerBuilder { Code = code }.ToString());
        }

        [Fact]
        public void RequiredKeyThatIsNullThrows()
        {
            Assert.Throws<ArgumentException>(() => new CallerBuilder { Host = null }.ToString());
        }

        [Fact]
        public void BuildingReplacesProperties()
        {
            // Properties is prefilled with a stale entry. Two builds give identical text, so each
            // build discards earlier entries rather than appending to them.
            var builder = new CsBuilderSql("srv", "db") { Properties = new List<string> { "Stale=1" } };

            Assert.Equal(Plain, builder.ToString());
            Assert.Equal(Plain, builder.ToString());
        }

        [Fact]
        public void RequiredAfterDefaultThrows()
        {
            // Reflection wraps what the attribute's setter throws.
            var exception = Record.Exception(() => new DefaultAndRequired().ToString());

            // GetBaseException unwraps to the innermost exception, which must be
            // InvalidOperationException.
            Assert.IsType<InvalidOperationException>(exception.GetBaseException());
        }

        [Fact]
        public void IntegratedSecurityClearsUserAndPassword()
        {
            // IntegratedSecurity = true removes User ID and Password. Persist Security Info, set
            // by the login constructor, stays.
            var builder = new CsBuilderSql("srv", "db", "sa", "pw") { IntegratedSecurity = true };

            Assert.Equal("Data Source=srv;Initial Catalog =db;Integrated Security=True;MultipleActiveResultSets=True;Persist Security Info=True",
                builder.ToString());
        }

        [Fact]
        public void NetSqlApplicationName()
        {
            // NetSql writes the provider's name as Application Name, which sorts ahead of Data
            // Source.
            Assert.StartsWith("Application Name=.NET SQLClient Data Provider;Data Source=srv;",
                new CsBuilderSql("srv", "db", SqlCommonStandardApplicationName.NetSql).ToString());
        }

        [Theory]
        [InlineData(SqlCommonStandardAuthenticationTypes.ActiveDirectoryIntegrated, "Active Directory Integrated")]
        [InlineData(SqlCommonStandardAuthenticationTypes.ActiveDirectoryPassword, "Active Directory Password")]
        [InlineData(SqlCommonStandardAuthenticationTypes.SqlPassword, "Sql Password")]
        public void AuthenticationTypeMapsToItsString(SqlCommonStandardAuthenticationTypes type, string expected)
        {
            // Each enum name is written as spaced words. The semicolons on both sides make the
            // match cover the whole value.
            Assert.Contains(";Authentication=" + expected + ";", new CsBuilderSql("srv", "db") { AuthenticationType = type }.ToString());
        }

        [Theory]
        [InlineData(SqlCommonNetworkLibraryTypes.NamedPipes, "dbnmpntw")]
        [InlineData(SqlCommonNetworkLibraryTypes.MultiprotocolWindowsRpc, "dbmsrpcn")]
        [InlineData(SqlCommonNetworkLibraryTypes.AppleTalk, "dbmsadsn")]
        [InlineData(SqlCommonNetworkLibraryTypes.Via, "dbmsgnet")]
        [InlineData(SqlCommonNetworkLibraryTypes.SharedMemory, "dbmslpcn")]
        [InlineData(SqlCommonNetworkLibraryTypes.IpxSpx, "dbmsspxn")]
        [InlineData(SqlCommonNetworkLibraryTypes.TcpIp, "dbmssocn")]
        [InlineData(SqlCommonNetworkLibraryTypes.BanyanVines, "Dbmsvinn")]
        public void NetworkLibraryTypeMapsToItsString(SqlCommonNetworkLibraryTypes type, string expected)
        {
            // Each library maps to its own code, and Network Library is expected as the last key.
            Assert.EndsWith(";Network Library=" + expected, new CsBuilderSql("srv", "db") { NetworkLibraryType = type }.ToString());
        }

        [Theory]
        [InlineData(SqlLocalDbSupportedVersions.Express, "SQLExpress")]
        [InlineData(SqlLocalDbSupportedVersions.SqlV10, "v10.0")]
        [InlineData(SqlLocalDbSupportedVersions.SqlV11, "v11.0")]
        [InlineData(SqlLocalDbSupportedVersions.SqlV12, "MSSQLLocalDB")]
        [InlineData(null, "Sales")]
        public void InstanceNameIsAppendedToTheServer(SqlLocalDbSupportedVersions? version, string instance)
        {
            // SetSqlVersion and a plain InstanceName both end up in Data Source as
            // server\instance. SqlV12 gives MSSQLLocalDB, the same instance the LocalDB builder
            // uses by default.
            var builder = new CsBuilderSql("srv", "db");
            if (version == null)
                builder.InstanceName = instance;
            else
                builder.SetSqlVersion(version.Value);

            Assert.Contains(@";Data Source=srv\" + instance + ";", builder.ToString());
        }
    }
}
