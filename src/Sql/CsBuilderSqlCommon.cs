/*
 * Declares the SQL Server connection options as attributed properties that CsBuilder reads and
 * serialises. Several outputs are computed: ApplicationIntent from EnableReadOnlyConnection,
 * Authentication and Network Library from nullable enums, and Data Source from DataSource plus an
 * optional instance name. IntegratedSecurity, User and Password share state. Turning integrated
 * security on empties the credentials, and a non-empty credential turns it off. Helper methods
 * translate enum choices into the exact text written to the string and throw
 * ArgumentOutOfRangeException for values outside the enum.
 */
using System;

namespace CsBuilderApi.Sql
{
    /// <summary>
    ///     An Microsoft Sql Connectionstring
    /// </summary>
    public abstract class CsBuilderSqlCommon : CsBuilder
    {
        /// <summary>
        /// Kept without the backslash, which the InstanceName getter adds.
        /// </summary>
        private string _instanceName;
        private bool _integratedSecurity;
        private string _password;
        private string _user;

        /// <summary>
        /// Uses the base delimiters "=" and ";".
        /// </summary>
        protected CsBuilderSqlCommon() : base()
        {
        }

        /// <summary>
        ///     Sets the ApplicationName for Sql server audit
        /// </summary>
        [CsBuilderProperty("Application Name", Max = 128)]
        public string ApplicationName { get; set; }

        /// <summary>
        ///     Readonly
        /// </summary>
        [CsBuilderProperty("ApplicationIntent", DefaultString = "ReadWrite")]
        public string ApplicationIntent
        {
            // Get-only, but CsBuilder still reads it. "ReadWrite" equals its DefaultString, so
            // only a read-only connection emits this key.
            get
            {
                if (EnableReadOnlyConnection)
                    return "ReadOnly";
                else
                    return "ReadWrite";
            }
        }

        /// <summary>
        ///     Readonly onnection <remarks>Activates ApplicationIntent = ReadOnly,</remarks>
        /// </summary>
        public bool EnableReadOnlyConnection { get; set; }

        [CsBuilderProperty("Asynchronous Processing", DefaultBoolean = false)]
        public bool AsynchronousProcessing { get; set; }

        [CsBuilderProperty("Authentication")]
        public string Authentication
        {
            get
            {
                // A null AuthenticationType gives an empty string, which drops the key.
                if (AuthenticationType != null) return AuthenticationTypeToString(AuthenticationType.Value);
                else
                    return string.Empty;
            }
        }

        public SqlCommonStandardAuthenticationTypes? AuthenticationType { get; set; }

        /// <summary>
        /// Null is omitted, and 15 is omitted as the default. Values from 0 to 32768 are written as
        /// given, and anything else is clamped to the nearer bound.
        /// </summary>
        [CsBuilderProperty("Connect Timeout", Min = 0, Max = 32768, DefaultNumber = 15)]
        public int? ConnectionTimeout { get; set; }

        /// <summary>
        /// No bounds are set, so any non-zero lifetime, negative included, is written as is.
        /// </summary>
        [CsBuilderProperty("Connection Lifetime", DefaultNumber = 0)]
        public int? ConnectionLifetime { get; set; }

        [CsBuilderProperty("ConnectRetryCount", Min = 0, Max = 255, DefaultNumber = 1)]
        public int? ConnectRetryCount { get; set; }

        /// <summary>
        /// A value of 0 is clamped to "1" and emitted, even though 1 is the default, because the
        /// default is compared before clamping.
        /// </summary>
        [CsBuilderProperty("ConnectRetryInterval", Min = 1, Max = 60, DefaultNumber = 1)]
        public int? ConnectRetryInterval { get; set; }

        [CsBuilderProperty("ContextConnection", DefaultBoolean = false)]
        public bool ContextConnection { get; set; }

        /// <summary>
        /// Combines server and instance: "srv" with instance "SQLExpress" gives "srv\SQLExpress".
        /// With no instance, the server name is used alone.
        /// </summary>
        [CsBuilderProperty("Data Source")]
        public string ServerSource => DataSource + InstanceName;

        /// <summary>
        ///     Servesource
        /// </summary>
        public string DataSource { get; set; }

        public string InstanceName
        {
            get
            {
                // Null or empty instance names pass through unchanged, so no lone backslash is
                // appended.
                if (string.IsNullOrEmpty(_instanceName))
                    return _instanceName;
                else
                    return "\\" + _instanceName;
            }
            set { _instanceName = value; }
        }

        [CsBuilderProperty("Encrypt", DefaultBoolean = false)]
        public bool Encrypt { get; set; }

        /// <summary>
        /// Starts at its default, so it is omitted unless set to false.
        /// </summary>
        [CsBuilderProperty("Enlist", DefaultBoolean = true)]
        public bool Enlist { get; set; } = true;

        [CsBuilderProperty("Failover Partner", Max = 128)]
        public string FailoverPartner { get; set; }

        [CsBuilderProperty("Initial Catalog ", Max = 128)]
        public string InitialCatalog { get; set; }

        [CsBuilderProperty("Integrated Security", DefaultBoolean = false)]
        public bool IntegratedSecurity
        {
            get { return _integratedSecurity; }
            set
            {
                // Only turning it on touches the credentials; setting it to false leaves User and
                // Password as they were.
                _integratedSecurity = value;
                if (_integratedSecurity)
                {
                    // Writes the fields, not the properties, so the User and Password setters
                    // don't run and can't flip the flag back.
                    _password = "";
                    _user = "";
                }
            }
        }

        [CsBuilderProperty("MultipleActiveResultSets", DefaultBoolean = false)]
        public bool MultipleActiveResultSets { get; set; } = true;

        /// <summary>
        /// Min 1 with no Max: 0 is written as "1", while 100 is omitted as the default.
        /// </summary>
        [CsBuilderProperty("Max Pool Size", Min = 1, DefaultNumber = 100)]
        public int? MaxPoolSize { get; set; }

        [CsBuilderProperty("Min Pool Size", Min = 0, DefaultNumber = 0)]
        public int? MinPoolSize { get; set; }

        [CsBuilderProperty("MultiSubnetFailover", DefaultBoolean = false)]
        public bool MultiSubnetFailover { get; set; }

        [CsBuilderProperty("Network Library")]
        public string NetworkLibrary
        {
            get
            {
                // A null NetworkLibraryType yields an empty string, so the key is left out.
                if (NetworkLibraryType != null) return NetworkLibraryTypeToString(NetworkLibraryType.Value);
                else
                    return string.Empty;
            }
        }

        public SqlCommonNetworkLibraryTypes? NetworkLibraryType { get; set; }

        /// <summary>
        /// Values below 512 are written as "512". Max is int.MaxValue, so the upper clamp never
        /// changes an int.
        /// </summary>
        [CsBuilderProperty("Packet Size", Min = 512, Max = int.MaxValue, DefaultNumber = 8000)]
        public int? PacketSize { get; set; }

        [CsBuilderProperty("Password")]
        public string Password
        {
            get { return _password; }
            set
            {
                _password = value;
                // Once User or Password is set, integrated security is switched off through the
                // field, without clearing anything else.
                if (!string.IsNullOrEmpty(Password) || !string.IsNullOrEmpty(User))
                    _integratedSecurity = false;
            }
        }

        [CsBuilderProperty("Persist Security Info", DefaultBoolean = false)]
        public bool PersistSecurity { get; set; }

        [CsBuilderProperty("Pooling", DefaultBoolean = true)]
        public bool Pooling { get; set; } = true;

        [CsBuilderProperty("Replication", DefaultBoolean = false)]
        public bool Replication { get; set; }

        [CsBuilderProperty("User ID", Max = 128)]
        public string User
        {
            get { return _user; }
            set
            {
                _user = value;
                // Checks both credentials after assigning. Setting User to "" therefore still
                // leaves integrated security off when a password is present.
                if (!string.IsNullOrEmpty(Password) || !string.IsNullOrEmpty(User))
                    _integratedSecurity = false;
            }
        }

        /// <summary>
        /// None stores an empty name, which CsBuilder drops; a value cast from outside the enum
        /// throws.
        /// </summary>
        public void SetApplicationName(SqlCommonStandardApplicationName nameType)
        {
            switch (nameType)
            {
                case SqlCommonStandardApplicationName.EntityFramework:
                    ApplicationName = "EntityFramework";
                    break;
                case SqlCommonStandardApplicationName.NetSql:
                    ApplicationName = ".NET SQLClient Data Provider";
                    break;
                case SqlCommonStandardApplicationName.None:
                    ApplicationName = string.Empty;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(nameType), nameType, null);
            }
        }

        private string AuthenticationTypeToString(SqlCommonStandardAuthenticationTypes type)
        {
            switch (type)
            {
                case SqlCommonStandardAuthenticationTypes.ActiveDirectoryIntegrated:
                    return "Active Directory Integrated";
                case SqlCommonStandardAuthenticationTypes.ActiveDirectoryPassword:
                    return "Active Directory Password";
                case SqlCommonStandardAuthenticationTypes.SqlPassword:
                    return "Sql Password";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// Only sets InstanceName, which reaches the output through the Data Source key, for
        /// example "(localdb)\MSSQLLocalDB" for SqlV12.
        /// </summary>
        public void SetSqlVersion(SqlLocalDbSupportedVersions version)
        {
            switch (version)
            {
                case SqlLocalDbSupportedVersions.Express:
                    InstanceName = "SQLExpress";
                    break;
                case SqlLocalDbSupportedVersions.SqlV10:
                    InstanceName = "v10.0";
                    break;
                case SqlLocalDbSupportedVersions.SqlV11:
                    InstanceName = "v11.0";
                    break;
                case SqlLocalDbSupportedVersions.SqlV12:
                    InstanceName = "MSSQLLocalDB";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(version), version, null);
            }
        }

        /// <summary>
        /// Maps each library choice to the fixed value written after "Network Library="; values
        /// outside the enum throw.
        /// </summary>
        private string NetworkLibraryTypeToString(SqlCommonNetworkLibraryTypes type)
        {
            switch (type)
            {
                case SqlCommonNetworkLibraryTypes.NamedPipes:
                    return ("dbnmpntw");
                case SqlCommonNetworkLibraryTypes.MultiprotocolWindowsRpc:
                    return "dbmsrpcn";
                case SqlCommonNetworkLibraryTypes.AppleTalk:
                    return ("dbmsadsn");
                case SqlCommonNetworkLibraryTypes.Via:
                    return ("dbmsgnet");
                case SqlCommonNetworkLibraryTypes.SharedMemory:
                    return ("dbmslpcn");
                case SqlCommonNetworkLibraryTypes.IpxSpx:
                    return ("dbmsspxn");
                case SqlCommonNetworkLibraryTypes.TcpIp:
                    return ("dbmssocn");
                case SqlCommonNetworkLibraryTypes.BanyanVines:
                    return ("Dbmsvinn");
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
