/*
 * Builds SQL Server connection strings with the plain, login, Express and LocalDB builders and
 * prints each one to the console.
 */
using System;
using CsBuilderApi.Sql;

namespace CsBuilderApi.Example
{
    /// <summary>
    /// Prints one connection string per builder. Nothing here connects to a server.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Console.WriteLine(new CsBuilderSql("srv", "db"));
            Console.WriteLine(new CsBuilderSql("srv", "db", "sa", "secret"));
            Console.WriteLine(new CsBuilderSqlExpress("srv", "db"));
            Console.WriteLine(new CsBuilderSqlLocalDb(@"C:\Data\app.mdf"));

            // The initializer runs after the constructor, so these settings are added on top of
            // the NetSql application name. CreateConnectionString returns the same text as the
            // ToString used above.
            var tuned = new CsBuilderSql("srv", "db", SqlCommonStandardApplicationName.NetSql)
            {
                EnableReadOnlyConnection = true,
                ConnectionTimeout = 30,
                Encrypt = true,
                NetworkLibraryType = SqlCommonNetworkLibraryTypes.TcpIp,
                InstanceName = "Sales"
            };
            Console.WriteLine(tuned.CreateConnectionString());
        }
    }
}
