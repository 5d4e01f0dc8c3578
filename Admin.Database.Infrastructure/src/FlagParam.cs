/*
 * Serializable data contract with three nullable members: list mode, user type and stealth-mode
 * flag.
 */
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class FlagParam
    {
        /// <summary>
        /// Copies all three members. A null source leaves all three null.
        /// </summary>
        public FlagParam(FlagParam other)
        {
            if (other != null)
            {
                ListMode = other.ListMode;
                StealthModeActive = other.StealthModeActive;
                UserType = other.UserType;
            }
        }

        public FlagParam() { }

        [DataMember]
        public ListMode? ListMode { get; set; }

        [DataMember]
        public UserType? UserType { get; set; }

        [DataMember]
        public bool? StealthModeActive { get; set; }
    }
}
