/*
 * Request contract to enable an application for the given netgroups, carrying the blocked
 * application's data, blacklist action and whitelist use-case codes, and an integer Fields value.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class EnableApplicationParam
    {
        [DataMember()]
        public int BlacklistAction
        {
            get;
            set;
        }

        [DataMember()]
        public ApplicationExtendedData BlockedApplicationData
        {
            get;
            set;
        }

        [DataMember()]
        public int Fields
        {
            get;
            set;
        }

        /// <summary>
        /// The fully qualified List type is needed because the file imports only
        /// System.Runtime.Serialization.
        /// </summary>
        [DataMember()]
        public System.Collections.Generic.List<int> NetgroupIds
        {
            get;
            set;
        }

        [DataMember()]
        public int WhitelistUsecase
        {
            get;
            set;
        }
    }
}
