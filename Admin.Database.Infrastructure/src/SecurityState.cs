/*
 * Snapshot of one client's security state. It holds state and error info strings, monitor,
 * offline, authorization and signature flags, the reason for an unauthorized state, the netgroup
 * id, an optional light agent connection flag and a sync problem flag. Convert copies each field
 * from the server's ClientSecurityStateResult. It casts the unauthorized reason to the local
 * UnauthorizedReason type, so the numeric values on both sides must line up.
 */
using System.Runtime.Serialization;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabDeviceidentity;

using ClientSecurityStateResult = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection.ClientSecurityStateResult;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class SecurityState
    {
        #region [ Properties ]

        [DataMember] 
        public string StateInfoParams { get; set; }

        [DataMember] 
        public string ErrorInfoParams { get; set; }

        [DataMember] 
        public bool MonitorDisabled { get; set; }

        [DataMember] 
        public bool IsOffline { get; set; }
        
        [DataMember] 
        public bool Authorized { get; set; }

        [DataMember]
        public UnauthorizedReason UnauthorizedReason { get; set; }

        [DataMember]
        public bool IsSigOutOfDate { get; set; }

        [DataMember]
        public int NetgroupId { get; set; }

        /// <summary>
        /// Nullable, so a missing value stays distinct from false; Convert copies it unchanged.
        /// </summary>
        [DataMember]
        public bool? HasLightAgentConnectionToRemoteScanServer { get; set; }

        [DataMember]
        public bool HasSyncProblems { get; set; }
        #endregion

        #region [ Constructor ]

        /// <summary>
        /// securityState must not be null. State and Error are renamed to StateInfoParams and
        /// ErrorInfoParams on the way through.
        /// </summary>
        public static SecurityState Convert(ClientSecurityStateResult securityState)
        {
            return new SecurityState
            {
                StateInfoParams = securityState.State,
                ErrorInfoParams = securityState.Error,
                MonitorDisabled = securityState.MonitorDisabled,
                Authorized = securityState.Authorized,
                UnauthorizedReason = (UnauthorizedReason)securityState.UnauthorizedReason,
                IsOffline = securityState.IsOffline,
                IsSigOutOfDate = securityState.IsSigOutOfDate,
                NetgroupId = securityState.NetgroupId,
                HasLightAgentConnectionToRemoteScanServer = securityState.HasLightAgentConnectionToRemoteScanServer,
                HasSyncProblems = securityState.HasSyncProblems
            };
        }

        #endregion
    }
}
