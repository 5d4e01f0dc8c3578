/*
 * Answers per-server questions for the console, all keyed by server name: connection state,
 * secondary MMS role, access type, write mode, capabilities and environment. Server holds the
 * CommonServerSettings for each name.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabLogin;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services
{
    public interface IAdminServiceSettings
    {
        IDictionary<string, CommonServerSettings> Server { get; }

        List<string> ConnectedServers { get; }

        bool IsConnected(string server);

        bool IsSecondaryMms(string server);

        string GetAcUri(bool register, bool demoMode);

        bool IsMdmVersion(string server);

        Access? AccessType(string server);

        bool HasWriteMode(string server);

        /// <summary>
        /// serverName defaults to null, so callers can ask without naming a server.
        /// </summary>
        bool IsExchangeOnly(string serverName = null);

        bool HasCapabilities(string server, Capabilities c);

        bool IsAzureEnvironment(string server);
    }
}
