namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class StatusVersionEvent
    {
        /// <summary>
        /// <para>The agent version informations are only reloaded for this server name.</para>
        /// <para>Exception: Reload is true. All versions are loaded (used to reload all servers with version information).</para>
        /// </summary>
        public string ServerName { get; private set; }

        /// <summary>
        /// <para>This information path only the behavior for getting versions from InfrastructureClient.</para>
        /// <para>If true, 'ServerName' parameter is ignored (no matter is, it is null/empty). All versions are read again.</para>
        /// <para>If false, only the versions of the server in ServerName are read.</para>
        /// </summary>
        public bool Reload { get; private set; }

        /// <summary>
        /// Reload comes first, then serverName. Example: (true, null) requests all versions again;
        /// (false, name) reads only that server's versions.
        /// </summary>
        public StatusVersionEvent(bool reload, string serverName)
        {
            Reload = reload;
            ServerName = serverName;
        }
    }
}
