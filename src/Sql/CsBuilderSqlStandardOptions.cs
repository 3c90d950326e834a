namespace CsBuilderApi.Sql
{
    /// <summary>
    ///     Used for Standard ApplicationName
    /// </summary>
    public enum SqlCommonStandardApplicationName
    {
        /// <summary>
        /// Sets an empty ApplicationName, so the Application Name key is left out.
        /// </summary>
        None,

        /// <summary>
        ///     If your application uses Entity Framework, type EntityFramework
        /// </summary>
        EntityFramework,

        /// <summary>
        /// Writes "Application Name=.NET SQLClient Data Provider".
        /// </summary>
        NetSql
    }

    /// <summary>
    /// Each member needs a case in AuthenticationTypeToString, otherwise building the string
    /// throws.
    /// </summary>
    public enum SqlCommonStandardAuthenticationTypes
    {
        ActiveDirectoryIntegrated,

        ActiveDirectoryPassword,

        SqlPassword
    }

    /// <summary>
    /// Each member needs a case in NetworkLibraryTypeToString, otherwise building the string
    /// throws.
    /// </summary>
    public enum SqlCommonNetworkLibraryTypes
    {
        NamedPipes,
        MultiprotocolWindowsRpc,
        AppleTalk,
        Via,
        SharedMemory,
        IpxSpx,
        TcpIp,
        BanyanVines
    }
}
