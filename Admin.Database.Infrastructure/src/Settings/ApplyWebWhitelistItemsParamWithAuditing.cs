/*
 * Writes audit records for a web whitelist change. For each server named in the parameter, that
 * server's additions, removals and modifications are each grouped by tenant. Each group becomes
 * one auditing record listing its URLs and the tenant name. Records are tagged with the server and
 * passed to the base class's WriteAuditingData.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public class ApplyWebWhitelistItemsParamWithAuditing : SettingsWithAuditing
    {
        [DataMember]
        public ApplyWebWhitelistItemsParam ApplyWebWhitelistItemsParam { get; set; }

        protected override void WriteImplementationAuditingDataToList()
        {
            foreach (var server in ApplyWebWhitelistItemsParam.ServerNames)
            {
                // Indexing by server name yields that server's part of the change, itself an
                // ApplyWebWhitelistItemsParam.
                var param = ApplyWebWhitelistItemsParam[server];
                var queries = GetWebWhitelistAuditingData(param);
                foreach (var query in queries)
                {
                    // The records are built without a server, so it is set here before each one is
                    // written.
                    query.Server = server;
                    WriteAuditingData(query);
                }
            }
        }

        private IReadOnlyList<AuditingData> GetWebWhitelistAuditingData(ApplyWebWhitelistItemsParam param)
        {
            var queries = new List<AuditingData>();
            // Records come out in the order additions, removals, modifications. Each kind has its
            // own auditing type.
            queries.AddRange(GetAuditingData(param.AddWebWhitelistItems, AuditingDataType.WebWhitelistsAdditionSettingsChanged));
            queries.AddRange(GetAuditingData(param.DeleteWebWhitelistItems, AuditingDataType.WebWhitelistsRemovalSettingsChanged));
            queries.AddRange(GetAuditingData(param.UpdateWebWhitelistItems, AuditingDataType.WebWhitelistsModificationSettingsChanged));
            return queries;
        }

        private IReadOnlyList<AuditingData> GetAuditingData(IEnumerable<WebWhitelistItem> items, AuditingDataType type)
        {
            var queries = new List<AuditingData>();

            // An empty list yields no records for that kind of change.
            if (items.Any())
            {
                // One record per tenant. For a tenant with two URLs, the keys are "1" and "2",
                // then "TenantName", which is taken from the group's first item.
                foreach (var item in items.GroupBy(i => i.TenantId))
                {
                    var query = new AuditingData(type, null, NetgroupType.Unknown);

                    for (int i = 0; i < item.Count(); i++)
                    {
                        // The invariant culture keeps the numeric keys the same on every locale.
                        query.Data.Add((i + 1).ToString(CultureInfo.InvariantCulture), item.ElementAt(i).Url);
                    }

                    query.Data.Add("TenantName", item.First().TenantName);

                    queries.Add(query);
                }
            }

            return queries;
        }
    }
}
