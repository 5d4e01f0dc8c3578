/*
 * Request contract for assigning the group given by AdGuid to NetgroupId, with the domain, server
 * and credentials used to reach it, a language code and an auto-setup flag.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class AssignAdGroupParam
    {
        /// <summary>
        /// AdGuid travels as a string, so no GUID format check happens during deserialization.
        /// </summary>
        [DataMember()]
        public string AdGuid
        {
            get;
            set;
        }

        [DataMember()]
        public bool AutoClientSetup
        {
            get;
            set;
        }

        [DataMember()]
        public string Domain
        {
            get;
            set;
        }

        [DataMember()]
        public string LanguageCode
        {
            get;
            set;
        }

        /// <summary>
        /// A plain int, so a missing element deserializes as 0 rather than signalling absence.
        /// </summary>
        [DataMember()]
        public int NetgroupId
        {
            get;
            set;
        }

        [DataMember()]
        public string Password
        {
            get;
            set;
        }

        [DataMember()]
        public string Server
        {
            get;
            set;
        }

        [DataMember()]
        public string UserName
        {
            get;
            set;
        }
    }
}
