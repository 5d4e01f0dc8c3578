/*
 * Carries batched add, update and delete lists of web whitelist items that can span several
 * servers, and can split them into one batch per server. ServerNames lists the servers involved,
 * and the indexer returns the part of the batch for one of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings
{
    [DataContract]
    public sealed class ApplyWebWhitelistItemsParam
    {
        [DataMember] public List<WebWhitelistItem> AddWebWhitelistItems { get; set; }

        [DataMember] public List<WebWhitelistItem> UpdateWebWhitelistItems { get; set; }

        [DataMember] public List<WebWhitelistItem> DeleteWebWhitelistItems { get; set; }

        /// <summary>
        /// Union already drops exact duplicates, but it compares names case-sensitively, so "Srv1"
        /// and "srv1" stay as two entries even though the indexer treats them as the same server.
        /// </summary>
        [XmlIgnore]
        public List<string> ServerNames =>
            (from item in AddWebWhitelistItems select item.ServerName)
            .Union(from item in UpdateWebWhitelistItems select item.ServerName)
            .Union(from item in DeleteWebWhitelistItems select item.ServerName)
            .Distinct()
            .ToList();

        /// <summary>
        /// Requires all three lists to be non-null. It builds new lists holding only the items
        /// whose ServerName matches case-insensitively, so "SRV1" also selects "srv1" items.
        /// </summary>
        public ApplyWebWhitelistItemsParam this[string server]
        {
            get
            {
                return new ApplyWebWhitelistItemsParam
                {
                    AddWebWhitelistItems = AddWebWhitelistItems.Where(item => string.Equals(item.ServerName, server, StringComparison.OrdinalIgnoreCase)).ToList(),
                    DeleteWebWhitelistItems = DeleteWebWhitelistItems.Where(item => string.Equals(item.ServerName, server, StringComparison.OrdinalIgnoreCase)).ToList(),
                    UpdateWebWhitelistItems = UpdateWebWhitelistItems.Where(item => string.Equals(item.ServerName, server, StringComparison.OrdinalIgnoreCase)).ToList()
                };
            }
        }
    }
}
