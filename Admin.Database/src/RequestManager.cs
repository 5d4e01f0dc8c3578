/*
 * Bundles the per-area request objects with one ServiceManager and a table of page sizes kept per
 * server. The constructor builds the ServiceManager from the session id, then hands this instance
 * to every request object, so they all reach the same logins and page sizes through it. Logins
 * come in through AddLogins and leave through RemoveLogin or Close, which also drop the matching
 * page sizes. SetPageSize and GetPageSize are internal, so only code in this assembly records and
 * reads the sizes.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Dashboard;
using Dalnolio.AntiVirus.Business.Admin.Database.Exchange;
using Dalnolio.AntiVirus.Business.Admin.Database.Firewall;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Install;
using Dalnolio.AntiVirus.Business.Admin.Database.Jobs;
using Dalnolio.AntiVirus.Business.Admin.Database.Linux;
using Dalnolio.AntiVirus.Business.Admin.Database.Log;
using Dalnolio.AntiVirus.Business.Admin.Database.Node;
using Dalnolio.AntiVirus.Business.Admin.Database.Patching;
using Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager;
using Dalnolio.AntiVirus.Business.Admin.Database.Protection;
using Dalnolio.AntiVirus.Business.Admin.Database.Quarantine;
using Dalnolio.AntiVirus.Business.Admin.Database.ReportManager;
using Dalnolio.AntiVirus.Business.Admin.Database.Statistics;
using Dalnolio.AntiVirus.Business.Admin.Database.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Database.Update;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
    /// <summary>
    /// Entry to the request layer: one ServiceManager (logins, tokens, channels per server) and
    /// one request object per area, all sharing it.
    /// </summary>
    public sealed class RequestManager
    {
        /// <summary>
        /// Query page size per server, as the servers reported it at login.
        /// </summary>
        private readonly ConcurrentDictionary<string, int> _pageSize =
            new ConcurrentDictionary<string, int>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Service is assigned before any request object is built, so a request object that reads
        /// it from the manager it receives finds it set, even during its own construction. Every
        /// request object gets the same instance, so they all share its logins and page sizes.
        /// </summary>
        public RequestManager(string sessionId)
        {
            Service = new ServiceManager(sessionId);

            DashboardRequests = new DashboardRequests(this);
            ExchangeRequests = new ExchangeRequests(this);
            FirewallRequests = new FirewallRequests(this);
            InstallRequests = new InstallRequests(this);
            JobRequests = new JobRequests(this);
            LegacyRequests = new LegacyRequests(this);
            LinuxRequests = new LinuxRequests(this);
            LogRequests = new LogRequests(this);
            NodeRequests = new NodeRequests(this);
            PatchingRequests = new PatchingRequests(this);
            PolicyManagerRequests = new PolicyManagerRequests(this);
            ProtectionRequests = new ProtectionRequests(this);
            QuarantineRequests = new QuarantineRequests(this);
            ReportManagerRequests = new ReportManagerRequests(this);
            ServerRequests = new Server.ServerRequests(this);
            StatisticsRequests = new StatisticsRequests(this);
            TenantRequests = new TenantRequests(this);
            UpdateRequests = new UpdateRequests(this);
        }

        /// <summary>
        /// The one ServiceManager of this instance; outside callers also set flags on it directly,
        /// as AdminService.AddLogins does with IsMasterAdmin.
        /// </summary>
        public ServiceManager Service { get; }

        public DashboardRequests DashboardRequests { get; }

        public ExchangeRequests ExchangeRequests { get; }

        public FirewallRequests FirewallRequests { get; }

        public InstallRequests InstallRequests { get; }

        public JobRequests JobRequests { get; }

        public LegacyRequests LegacyRequests { get; }

        public LinuxRequests LinuxRequests { get; }

        public LogRequests LogRequests { get; }

        public NodeRequests NodeRequests { get; }

        public PatchingRequests PatchingRequests { get; }

        public PolicyManagerRequests PolicyManagerRequests { get; }

        public ProtectionRequests ProtectionRequests { get; }

        public QuarantineRequests QuarantineRequests { get; }

        public ReportManagerRequests ReportManagerRequests { get; }

        public Server.ServerRequests ServerRequests { get; }

        public StatisticsRequests StatisticsRequests { get; }

        public TenantRequests TenantRequests { get; }

        public UpdateRequests UpdateRequests { get; }

        /// <summary>
        /// Stores the logins; a server already logged in keeps its login.
        /// </summary>
        public void AddLogins(IEnumerable<LoginData> logins)
        {
            // Page sizes are not touched here; a server's size is recorded only through
            // SetPageSize.
            Service.AddLogins(logins);
        }

        /// <summary>
        /// Drops a server's login and closes its channels.
        /// </summary>
        public void RemoveLogin(string server)
        {
            Service.RemoveLogin(server);
            // Removing the size together with the login keeps a stale value from surviving. If the
            // server logged in again and reported no size, GetPageSize would otherwise return the
            // old one. TryRemove does nothing for a server without an entry.
            _pageSize.TryRemove(server, out _);
        }

        /// <summary>
        /// Drops every login and closes all channels.
        /// </summary>
        public void Close()
        {
            Service.Close();
            // Clearing after Service.Close leaves no sizes behind for servers that are no longer
            // logged in.
            _pageSize.Clear();
        }

        internal void SetPageSize(string server, int pageSize)
        {
            // The indexer adds or overwrites, so a later report replaces the earlier one. Keys
            // ignore case, so "SRV1" and "srv1" share one entry.
            _pageSize[server] = pageSize;
        }

        /// <summary>
        /// A server that reported no size gets the default.
        /// </summary>
        internal int GetPageSize(string server)
        {
            // A missing entry and a stored value of zero or below both fall back to
            // CommonServerSettings.DefaultQueryPageSize. For example, a stored 500 returns 500,
            // while a stored 0 or an unknown server returns the default.
            return _pageSize.TryGetValue(server, out var pageSize) && pageSize > 0
                ? pageSize
                : CommonServerSettings.DefaultQueryPageSize;
        }
    }
}
