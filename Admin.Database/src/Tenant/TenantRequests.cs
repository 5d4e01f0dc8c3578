/*
 * Sends tenant operations to one or more admin servers through RequestManager.Service, as calls on
 * ITenantWcfController. Create, update and identifier generation go to the single server named in
 * their argument. Deletes, reads and availability checks build one task per server, run them
 * together, and merge the answers. Each merged contract is converted with the name of the server
 * that returned it. A null argument returns null or false without contacting any server.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Tenant
{
    public class TenantRequests : MmsRequestClient
    {
        #region Constructor

        public TenantRequests(RequestManager requestManager)
            : base(requestManager)
        {
        }

        #endregion Constructor

        /// <summary>
        /// Returns the created tenant as a TenantItem tagged with param.ServerName, so later calls
        /// know which server holds it.
        /// </summary>
        public TenantItem CreateTenant(CreateTenantParam param)
        {
            if (param == null)
                return null;

            var value = this.RequestManager.Service
                .Execute<ITenantWcfController, TenantContract>
                    (param.ServerName, s => s.CreateTenant(param.Tenant), true, true);

            return TenantItem.Convert(value.Value, param.ServerName);
        }

        public void DeleteTenants(List<TenantItem> tenants)
        {
            // Groups tenants by ServerName so each server gets one delete task carrying all its
            // tenant ids and their login user ids. For example, A and B on S1 plus C on S2 give
            // two tasks. A tenant whose LoginUsers is null adds no user ids.
            var tenantTasks = tenants.GroupBy(item => item.ServerName).Select(item => new TaskParam<ITenantWcfController>
            {
                Server = item.Key,
                Action =
                    s => s.DeleteTenants(item.Select(i => i.Id).ToArray(),
                        item.SelectMany(i => i.LoginUsers?.Select(user => user.Id) ?? Enumerable.Empty<long>()).ToArray())
            }).ToList();

            RequestManager.Service.Execute<ITenantWcfController>(tenantTasks);
        }

        /// <summary>
        /// Asks only the server in param.ServerName to derive an identifier from param.TenantName.
        /// </summary>
        public string GenerateTenantIdentifier(GenerateTenantIdentifierParam param)
        {
            if (param == null)
                return null;

            var result = RequestManager.Service
            .Execute<ITenantWcfController, string>(param.ServerName, s => s.GenerateTenantCustomerIdentifier(param.TenantName), true, true);
            return result.Value;
        }

        public bool IsTenantIdentifierAvailable(IsIdentifierAvailableParam param)
        {
            if (param == null)
                return false;
            // Builds one availability check per server name, all for the same identifier.
            var tasks = param.ServerNames.ConvertAll<TaskParam<ITenantWcfController, bool>>(server =>
                new TaskParam<ITenantWcfController, bool>
                {
                    Server = server,
                    Action = s => s.IsTenantCustomIdentifierAvailable(param.Identifier)
                });
            // Counts the identifier as free only if every server answers true. An empty
            // ServerNames list yields true, because All over no items is true.
            return RequestManager.Service.Execute(tasks).Select(r => r.Value).All(item => item);
        }

        public List<TenantItem> ReadTenantByIdentifier(ReadTenantsByIdentifierParam param)
        {
            if (param == null)
                return null;

            // Builds one lookup per server, so the returned list holds one converted entry per
            // server result.
            var identifierTenants = param.ServerNames.ConvertAll(server =>
                new TaskParam<ITenantWcfController, TenantContract>
                {
                    Server = server,
                    Action = s => s.ReadTenantByCustomerIdentifier(param.Identifier)
                });

            var result = RequestManager.Service
               .Execute(identifierTenants).Select(r => TenantItem.Convert(r.Value, r.Server));
            return result.ToList();
        }

        public List<TenantItem> ReadTenantsByLoginName(ReadTenantsByLoginParam param)
        {
            if (param == null)
                return null;

            var tasks = param.ServerNames.ConvertAll(server => new TaskParam<ITenantWcfController, TenantContract>
            {
                Server = server,
                Action = s => s.ReadTenantByLoginId(param.LoginId)
            });

            // Tags each converted contract with r.Server, the server that answered, rather than
            // with a name taken from the request.
            var result = RequestManager.Service.Execute(tasks)
                .ConvertAll(r => TenantItem.Convert(r.Value, r.Server));

            return result;
        }

        public List<TenantItem> ReadTenants(List<string> serverNames)
        {
            if (serverNames == null)
                return null;

            // Each server returns its whole tenant list.
            var tasks = serverNames.ConvertAll(server => new TaskParam<ITenantWcfController, List<TenantContract>>
            {
                Server = server,
                Action = s => s.ReadTenants()
            });

            // Flattens the per-server lists into one list, tagging every tenant with its source
            // server.
            var result = RequestManager.Service
                .Execute(tasks).SelectMany(r => r.Value.Select(item => TenantItem.Convert(item, r.Server))).ToList();

            return result;
        }

        public TenantItem UpdateTenant(TenantItem tenant)
        {
            if (tenant == null)
                return null;

            // Sends the TenantItem itself as the update to its own ServerName and converts the
            // reply back with that same name.
            var value = this.RequestManager.Service
                .Execute<ITenantWcfController, TenantContract>
                    (tenant.ServerName, s => s.UpdateTenant(tenant), true, true);

            return TenantItem.Convert(value.Value, tenant.ServerName);
        }
    }
}
