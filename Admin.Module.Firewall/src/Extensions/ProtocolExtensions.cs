using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Resources;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Firewall.Extensions
{
    /// <summary>
    /// Display names of the protocols a firewall rule can name.
    /// </summary>
    public static class ProtocolExtensions
    {
        /// <summary>
        /// The protocols offered by the rule dialogs, in this order, with their display names.
        /// </summary>
        public static Dictionary<TabPolicy.Protocol, string> Items
        {
            get
            {
                var items = new Dictionary<TabPolicy.Protocol, string>();
                foreach (var protocol in new[]
                {
                    TabPolicy.Protocol.All, TabPolicy.Protocol.TCP, TabPolicy.Protocol.UDP, TabPolicy.Protocol.TCP_UDP,
                    TabPolicy.Protocol.IGMP, TabPolicy.Protocol.GGP, TabPolicy.Protocol.PUP, TabPolicy.Protocol.IDP, TabPolicy.Protocol.GRE
                })
                {
                    items.Add(protocol, protocol.ConvertToString());
                }
                return items;
            }
        }

        /// <summary>
        /// All gives the localized "all" text and TCP_UDP gives "TCP/UDP"; any other value its
        /// enum name.
        /// </summary>
        public static string ConvertToString(this TabPolicy.Protocol protocol)
        {
            switch (protocol)
            {
                case TabPolicy.Protocol.All:
                    return ResHelper<Res>.Get("RuleSetsView.All");
                case TabPolicy.Protocol.TCP_UDP:
                    return "TCP/UDP";
            }
            return protocol.ToString();
        }
    }
}
