/*
 * Classifies netgroup tree node types into families such as roots, groups, agents and per-product
 * nodes, and decides which types may share a tree. Narrow predicates test one or a few enum
 * values. The path predicates add MmsRoot and MandantenRoot to a node family, and broader
 * predicates OR the narrower ones together, so changing a narrow predicate shifts every predicate
 * built on it. IsCompatibleType combines these families pairwise, and GetCompatibleNetgroupTypes
 * runs it against every value of the enum. No state is kept; each method depends only on its
 * arguments.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    public static class Extensions
    {
        public static bool IsMmsRoot(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.MmsRoot;
        }

        public static bool IsTenantRoot(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.MandantenRoot;
        }

        public static bool IsAndroidNode(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.Android;
        }

        /// <summary>
        /// The node-or-root pattern recurs in the other IsOn...Path methods: the node family plus
        /// MmsRoot and MandantenRoot, the latter being what IsTenantRoot tests.
        /// </summary>
        public static bool IsOnAndroidPath(this TabNetgroup.NetgroupType type)
        {
            return type.IsAndroidNode() || type.IsMmsRoot() || type.IsTenantRoot();
        }

        /// <summary>
        /// Unlike the other path checks, this one adds only the MMS root and not the tenant root,
        /// so MandantenRoot returns false here.
        /// </summary>
        public static bool IsOnMailProtection365Root(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.MailProtection365Root || type.IsMmsRoot();
        }

        public static bool IsOnMigration(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.Migration;
        }

        public static bool IsExchangeNode(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.ExchangeTechRoot || type == TabNetgroup.NetgroupType.ExchangeLicense;
        }

        public static bool IsOnExchangePath(this TabNetgroup.NetgroupType type)
        {
            return type.IsExchangeNode() || type.IsTenantRoot() || type.IsMmsRoot();
        }

        /// <summary>
        /// Determines whether [is editable group] [the specified type].
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        ///   <c>true</c> if [is editable group] [the specified type]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsEditableGroup(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.EditableGroup;
        }

        /// <summary>
        /// RssGroup counts as a group, so IsOnTenantPath and CanHaveChildren both accept it through
        /// this check.
        /// </summary>
        public static bool IsGroup(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.Group ||
                    type == TabNetgroup.NetgroupType.ConstGroup ||
                    type.IsSelfActivatedGroup() ||
                    type.IsEditableGroup() ||
                    type.IsRssGroup();
        }
        public static bool IsPostfixNode(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.PostfixHost ||
                type == TabNetgroup.NetgroupType.PostfixTechRoot;
        }

        public static bool IsOnPostfixPath(this TabNetgroup.NetgroupType type)
        {
            return type.IsPostfixNode() || type.IsMmsRoot() || type.IsTenantRoot();
        }

        public static bool IsRssGroup(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.RssGroup;
        }

        public static bool IsRssAgent(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.RssAgent;
        }

        /// <summary>
        /// Both light-agent types are also counted elsewhere: RssAgentLima by IsLimaAgent and
        /// RssAgentLightAgentWindows by IsWindowsAgent. Each of them is therefore an RSS node and
        /// an agent at once.
        /// </summary>
        public static bool IsLightAgent(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.RssAgentLima || type == TabNetgroup.NetgroupType.RssAgentLightAgentWindows;
        }

        public static bool IsRssNode(this TabNetgroup.NetgroupType type)
        {
            return type.IsRssGroup() || type.IsRssAgent() || type.IsLightAgent();
        }

        /// <summary>
        /// ServerVirtualRoot passes through IsSubOrSecServer, so it counts as a server here and as
        /// a virtual root in IsVirtualRoot.
        /// </summary>
        public static bool IsServer(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.Server || type.IsSubOrSecServer();
        }

        public static bool IsSubOrSecServer(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.SassServer ||
                    type == TabNetgroup.NetgroupType.SecondaryServer ||
                    type == TabNetgroup.NetgroupType.ServerVirtualRoot;
        }

        public static bool IsSquidNode(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.SquidHost ||
                    type == TabNetgroup.NetgroupType.SquidTechRoot;
        }

        public static bool IsOnSquidPath(this TabNetgroup.NetgroupType type)
        {
            return type.IsSquidNode() || type.IsMmsRoot() || type.IsTenantRoot();
        }

        public static bool IsSquidOrPostfixNode(this TabNetgroup.NetgroupType type)
        {
            return type.IsSquidNode() || type.IsPostfixNode();
        }

        /// <summary>
        /// Unlike the other path checks, this one does not include MmsRoot; it takes tenant roots,
        /// the four tech roots, groups and agents.
        /// </summary>
        public static bool IsOnTenantPath(this TabNetgroup.NetgroupType type)
        {
            return type.IsTenantRoot() || type.IsTechRoot() || type.IsGroup() || type.IsAgent();
        }

        public static bool IsWindowsAgent(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.Agent || type == TabNetgroup.NetgroupType.RssAgentLightAgentWindows;
        }

        /// <summary>
        /// EditableGroup and WinLimaTechRoot enter through IsValidInstallPackageGroup, and the
        /// Windows light agent enters through IsWindowsAgent.
        /// </summary>
        public static bool IsWindowsNode(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.Group ||
                    type == TabNetgroup.NetgroupType.SelfActivatedGroup ||
                    type == TabNetgroup.NetgroupType.ConstGroup ||
                    type.IsValidInstallPackageGroup() ||
                    type.IsWindowsAgent() ||
                    type.IsRssGroup();
        }

        /// <summary>
        /// Every RSS agent is included through IsRssAgent, so RssAgent is treated as a LiMa agent
        /// and therefore as an agent by IsAgent.
        /// </summary>
        public static bool IsLimaAgent(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.RssAgentLima ||
                    type == TabNetgroup.NetgroupType.Linux ||
                    type == TabNetgroup.NetgroupType.Lima ||
                    type.IsRssAgent();
        }

        public static bool IsWindowsLinuxMacNode(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.AgentTreeComputer ||
                type.IsWindowsNode() ||
                type.IsLimaAgent() ||
                type.IsRssGroup();
        }

        public static bool IsOnWindowsLinuxMacPath(this TabNetgroup.NetgroupType type)
        {
            return type.IsWindowsLinuxMacNode() || type.IsMmsRoot() || type.IsTenantRoot();
        }

        public static bool IsOnWindowsPath(this TabNetgroup.NetgroupType type)
        {
            return type.IsWindowsNode() || type.IsMmsRoot() || type.IsTenantRoot();
        }

        /// <summary>
        /// Example: Group and MmsRoot give true; Agent is on the Windows path but IsAgent is true
        /// for it, so it gives false.
        /// </summary>
        public static bool IsGroupOnWindowsPath(this TabNetgroup.NetgroupType type)
        {
            return type.IsOnWindowsPath() && !type.IsAgent();
        }

        /// <summary>
        /// Any type outside these families is not an agent-tree node, and unless it is one of the
        /// two roots, IsServerTreeNode treats it as a server-tree node.
        /// </summary>
        public static bool IsAgentTreeNode(this TabNetgroup.NetgroupType type)
        {
            return type.IsAndroidNode() ||
                   type.IsWindowsLinuxMacNode() ||
                   type.IsExchangeNode() ||
                   type.IsPostfixNode() ||
                   type.IsSquidNode() ||
                   type.IsRssNode();
        }

        public static bool IsOnAgentTreePath(this TabNetgroup.NetgroupType type)
        {
            return type.IsAgentTreeNode() || type.IsMmsRoot() || type.IsTenantRoot();
        }

        /// <summary>
        /// This is defined as the complement of IsOnAgentTreePath, so an enum value that no
        /// agent-tree predicate names lands in the server tree by default. MmsRoot and
        /// MandantenRoot are never server-tree nodes.
        /// </summary>
        public static bool IsServerTreeNode(this TabNetgroup.NetgroupType type)
        {
            return !type.IsOnAgentTreePath();
        }

        public static bool IsWinLimaTechRoot(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.WinLimaTechRoot;
        }

        public static bool IsTechRoot(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.ExchangeTechRoot ||
                type == TabNetgroup.NetgroupType.PostfixTechRoot ||
                type == TabNetgroup.NetgroupType.SquidTechRoot ||
                type.IsWinLimaTechRoot();
        }

        /// <summary>
        /// MandantenRoot is named here directly rather than through IsTenantRoot. Every type
        /// accepted by IsAgent, such as SquidHost or PostfixHost, returns false.
        /// </summary>
        public static bool CanHaveChildren(this TabNetgroup.NetgroupType type)
        {
            return type.IsTechRoot() ||
                type.IsGroup() ||
                type.IsMmsRoot() ||
                type == TabNetgroup.NetgroupType.AdminSettingsServerRoot ||
                type == TabNetgroup.NetgroupType.Server ||
                type == TabNetgroup.NetgroupType.MandantenRoot;
        }

        /// <summary>
        /// These are the leaf types: the LiMa and Windows agents, the Exchange license, the Squid
        /// and Postfix hosts and AgentTreeComputer. None of them passes CanHaveChildren.
        /// </summary>
        public static bool IsAgent(this TabNetgroup.NetgroupType type)
        {
            return type.IsLimaAgent() ||
                    type.IsWindowsAgent() ||
                    type == TabNetgroup.NetgroupType.ExchangeLicense ||
                    type == TabNetgroup.NetgroupType.SquidHost ||
                    type == TabNetgroup.NetgroupType.PostfixHost ||
                    type == TabNetgroup.NetgroupType.AgentTreeComputer;
        }

        public static bool IsWindowsLinuxMacAndroidNode(this TabNetgroup.NetgroupType type)
        {
            return type.IsWindowsLinuxMacNode() || type.IsAndroidNode();
        }

        public static bool IsOnWindowsLinuxMacAndroidPath(this TabNetgroup.NetgroupType type)
        {
            return type.IsOnWindowsLinuxMacPath() || type.IsOnAndroidPath();
        }

        /// <summary>
        /// These categories overlap: ServerVirtualRoot is also a server through IsSubOrSecServer,
        /// and MmsRoot is also a default group.
        /// </summary>
        public static bool IsVirtualRoot(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.AdminSettingsServerRoot ||
                type == TabNetgroup.NetgroupType.ServerVirtualRoot ||
                type.IsMmsRoot();
        }
        public static bool IsSelfActivatedGroup(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.SelfActivatedGroup;
        }

        public static bool IsValidInstallPackageGroup(this TabNetgroup.NetgroupType type)
        {
            return type == TabNetgroup.NetgroupType.EditableGroup || type == TabNetgroup.NetgroupType.WinLimaTechRoot;
        }

        /// <summary>
        /// A default group is either root or one of the four tech roots; ordinary groups such as
        /// Group or EditableGroup are not default groups.
        /// </summary>
        public static bool IsDefaultGroup(this TabNetgroup.NetgroupType type)
        {
            return type.IsMmsRoot() || type.IsTenantRoot() || type.IsTechRoot();
        }

        /// <summary>
        /// Returns true when both types fall into one shared family. Each family takes MmsRoot and
        /// MandantenRoot alongside its own nodes, except the RSS family, which takes neither. The
        /// check is symmetric because every branch tests both members of the pair. Examples:
        /// MandantenRoot with Agent passes the Windows/Linux/Mac branch. RssGroup with Group fails
        /// there because RssGroup is an RSS node, and it fails the RSS branch because Group is not
        /// one. Server with Server matches no branch and gives false.
        /// </summary>
        public static bool IsCompatibleType(this TabNetgroup.NetgroupType type, TabNetgroup.NetgroupType possibleSubType)
        {
            TabNetgroup.NetgroupType[] typePair = new TabNetgroup.NetgroupType[] { type, possibleSubType };
            if (typePair.All(t => t.IsAndroidNode() || t.IsMmsRoot() || t.IsTenantRoot()))
            {
                return true;
            }

            if (typePair.All(t => t.IsPostfixNode() || t.IsMmsRoot() || t.IsTenantRoot()))
            {
                return true;
            }

            if (typePair.All(t => t.IsSquidNode() || t.IsMmsRoot() || t.IsTenantRoot()))
            {
                return true;
            }

            // The second condition keeps RSS types out of this branch, even though
            // IsWindowsLinuxMacNode accepts all four RSS types. RSS pairs are accepted only by the
            // all-RSS branch below.
            if (typePair.All(t => t.IsWindowsLinuxMacNode() || t.IsMmsRoot() || t.IsTenantRoot()) &&
                typePair.All(t => !t.IsRssNode()))
            {
                return true;
            }

            if (typePair.All(t => t.IsMmsRoot()))
            {
                return true;
            }

            // Because the roots are not RSS nodes, an RSS type paired with MmsRoot or
            // MandantenRoot fails every branch and is incompatible.
            if (typePair.All(t => t.IsRssNode()))
            {
                return true;
            }

            if (typePair.All(t => t.IsExchangeNode() || t.IsMmsRoot() || t.IsTenantRoot()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The query is deferred, so IsCompatibleType runs again each time the result is
        /// enumerated. The type itself appears in the result only when it is compatible with
        /// itself; Server, for example, yields an empty sequence.
        /// </summary>
        public static IEnumerable<TabNetgroup.NetgroupType> GetCompatibleNetgroupTypes(this TabNetgroup.NetgroupType type)
        {
            return Enum.GetValues(typeof(TabNetgroup.NetgroupType))
                .Cast<TabNetgroup.NetgroupType>()
                .Where(item => type.IsCompatibleType(item));
        }
    }
}
