/*
 * Catalogs database tables by an Id enum whose numeric value separates real tables from virtual
 * ones. Values below RealTableCount (96) are real, and the three trailing members take implicit
 * values 96 to 98 and count as virtual. All lists every Id in declaration order, Views marks those
 * treated as views, and Name turns an Id into its lowercase table name. Callers combine these to
 * iterate over, name and classify tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models {
    public static class Tables {

        /// <summary>
        /// Equals the count of explicitly numbered members, Acsettings = 0 through Wizard = 95.
        /// IsVirtual compares against it, so a real table numbered 96 or above without raising this
        /// count would be classed as virtual.
        /// </summary>
        public const int RealTableCount = 96;

        /// <summary>
        /// Explicit values fix each table's number, so reordering them shifts nothing, whereas the
        /// three members after Wizard get their values from their position.
        /// </summary>
        [Serializable]
        public enum Id {
            Acsettings = 0,
            Admintelemetry = 1,
            Adserverdomain = 2,
            Backupjob = 3,
            Capabilities = 4,
            Client = 5,
            Clientdevice = 6,
            Clientdevicewhitelist = 7,
            Clientextended = 8,
            Clientinfo = 9,
            Clientlocalfiles = 10,
            Clientmessage = 11,
            Clientmoverule = 12,
            Clientnotify = 13,
            Clientuser = 14,
            Device = 15,
            Deviceidentity = 16,
            Exchangefilteraction = 17,
            Exchangesettings = 18,
            Exchangespamfilter = 19,
            Exchangespamfilterlist = 20,
            Exchangespamfilterlistentry = 21,
            Groupjobassignment = 22,
            Httpdownloads = 23,
            Install_config = 24,
            Installinfo = 25,
            Job = 26,
            Licensehistory = 27,
            Light_agent_config = 28,
            Light_agent_group_config = 29,
            Light_agent_statistic = 30,
            Light_agent_status = 31,
            Login_config = 32,
            Mailgroup = 33,
            Mailoptions = 34,
            Metareportmailgroups = 35,
            Mms = 36,
            Mobileantitheft = 37,
            Mobileapp = 38,
            Mobileappbwlist = 39,
            Mobileappconfig = 40,
            Mobileapplist = 41,
            Mobilepolicy = 42,
            Mobileprofile = 43,
            Mobilepush = 44,
            Mobilepushsettings = 45,
            Mobilesettings = 46,
            Netgroup = 47,
            Policy = 48,
            Postfixblacklist = 49,
            Postfixsender = 50,
            Postfixsettings = 51,
            Postfixwhitelist = 52,
            Ppxclientpatchstate = 53,
            Ppxdeployjob = 54,
            Ppxdeployjobconfig = 55,
            Ppxdetectjob = 56,
            Ppxdetectjobconfig = 57,
            Ppxlst = 58,
            Ppxmaplstpls = 59,
            Ppxpls = 60,
            Ppxplssupersedemap = 61,
            Ppxplssupersedeuidmap = 62,
            Profile = 63,
            Profilepolicy = 64,
            Remote_scanserver_config = 65,
            Remote_scanserver_statistic = 66,
            Remote_scanserver_status = 67,
            Report = 68,
            Reportcommenthistory = 69,
            Reportdocumentconfig = 70,
            Reporthistory = 71,
            Reportmetadocumentmodule = 72,
            Reportmoduleconfig = 73,
            Reportschedule = 74,
            Restorejob = 75,
            Scanjoblog = 76,
            Server = 77,
            Serverlog = 78,
            Setuppackage_config = 79,
            Softwareblacklist = 80,
            Softwareinventory = 81,
            Softwarewhitelist = 82,
            Squidblacklistitem = 83,
            Squidblacklistmap = 84,
            Squidsettings = 85,
            Statistic = 86,
            Subassignedclients = 87,
            Syncstate = 88,
            Tenant = 89,
            Tombstone = 90,
            Usersettings = 91,
            Versionhistory = 92,
            View_ppxpls = 93,
            Webcontentcategories = 94,
            Wizard = 95,

            /// <summary>
            /// Implicit values follow Wizard: Backuparchive = 96, Clientfolders = 97,
            /// Exchangefolders = 98, so IsVirtual is true for each. Inserting members before them
            /// changes these numbers.
            /// </summary>
            Backuparchive,
            Clientfolders,
            Exchangefolders,
        };

        /// <summary>
        /// Holds all 99 members, the 96 real tables first and then the three virtual ones. The list
        /// is kept by hand, so a new enum member must also be added here or any loop over All will
        /// skip it.
        /// </summary>
        public static readonly List<Id> All = new List<Id> {
            Id.Acsettings,
            Id.Admintelemetry,
            Id.Adserverdomain,
            Id.Backupjob,
            Id.Capabilities,
            Id.Client,
            Id.Clientdevice,
            Id.Clientdevicewhitelist,
            Id.Clientextended,
            Id.Clientinfo,
            Id.Clientlocalfiles,
            Id.Clientmessage,
            Id.Clientmoverule,
            Id.Clientnotify,
            Id.Clientuser,
            Id.Device,
            Id.Deviceidentity,
            Id.Exchangefilteraction,
            Id.Exchangesettings,
            Id.Exchangespamfilter,
            Id.Exchangespamfilterlist,
            Id.Exchangespamfilterlistentry,
            Id.Groupjobassignment,
            Id.Httpdownloads,
            Id.Install_config,
            Id.Installinfo,
            Id.Job,
            Id.Licensehistory,
            Id.Light_agent_config,
            Id.Light_agent_group_config,
            Id.Light_agent_statistic,
            Id.Light_agent_status,
            Id.Login_config,
            Id.Mailgroup,
            Id.Mailoptions,
            Id.Metareportmailgroups,
            Id.Mms,
            Id.Mobileantitheft,
            Id.Mobileapp,
            Id.Mobileappbwlist,
            Id.Mobileappconfig,
            Id.Mobileapplist,
            Id.Mobilepolicy,
            Id.Mobileprofile,
            Id.Mobilepush,
            Id.Mobilepushsettings,
            Id.Mobilesettings,
            Id.Netgroup,
            Id.Policy,
            Id.Postfixblacklist,
            Id.Postfixsender,
            Id.Postfixsettings,
            Id.Postfixwhitelist,
            Id.Ppxclientpatchstate,
            Id.Ppxdeployjob,
            Id.Ppxdeployjobconfig,
            Id.Ppxdetectjob,
            Id.Ppxdetectjobconfig,
            Id.Ppxlst,
            Id.Ppxmaplstpls,
            Id.Ppxpls,
            Id.Ppxplssupersedemap,
            Id.Ppxplssupersedeuidmap,
            Id.Profile,
            Id.Profilepolicy,
            Id.Remote_scanserver_config,
            Id.Remote_scanserver_statistic,
            Id.Remote_scanserver_status,
            Id.Report,
            Id.Reportcommenthistory,
            Id.Reportdocumentconfig,
            Id.Reporthistory,
            Id.Reportmetadocumentmodule,
            Id.Reportmoduleconfig,
            Id.Reportschedule,
            Id.Restorejob,
            Id.Scanjoblog,
            Id.Server,
            Id.Serverlog,
            Id.Setuppackage_config,
            Id.Softwareblacklist,
            Id.Softwareinventory,
            Id.Softwarewhitelist,
            Id.Squidblacklistitem,
            Id.Squidblacklistmap,
            Id.Squidsettings,
            Id.Statistic,
            Id.Subassignedclients,
            Id.Syncstate,
            Id.Tenant,
            Id.Tombstone,
            Id.Usersettings,
            Id.Versionhistory,
            Id.View_ppxpls,
            Id.Webcontentcategories,
            Id.Wizard,
            Id.Backuparchive,
            Id.Clientfolders,
            Id.Exchangefolders
        };

        /// <summary>
        /// Only View_ppxpls is listed. IsView checks membership here, so a new view needs an entry
        /// both here and in All.
        /// </summary>
        public static readonly List<Id> Views = new List<Id> {
            Id.View_ppxpls
        };

        /// <summary>
        /// Lowercases the member name: Id.Install_config gives "install_config" and Id.View_ppxpls
        /// gives "view_ppxpls", and underscores stay. An undefined cast value such as (Id)120 gives
        /// "120".
        /// </summary>
        public static string Name(Id id) {
            return id.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// True for 96 and above, e.g. Backuparchive (96) and Exchangefolders (98), while Wizard
        /// (95) is real. Any larger int cast to Id also counts as virtual, and a negative one as
        /// real.
        /// </summary>
        public static bool IsVirtual(Id id) {
            return (int) id >= RealTableCount;
        }

        /// <summary>
        /// Linear Contains over the small Views list. A view still counts as a real table under
        /// IsVirtual, since View_ppxpls is 93.
        /// </summary>
        public static bool IsView(Id id) {
            return Views.Contains(id);
        }
    }
}
