/*
 * Carries a request to enable an application that policy has blocked: the whitelist use case, the
 * blacklist action, the blocked application's extended data and which fields are used. The two
 * Convert methods map between this class and the server contract of the same name. Each enum is
 * cast to and from int, so the enum values must match the integers the server side uses.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPolicy;
using ServerInfrastructure = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class EnableApplicationParam
    {
        [DataMember]
        public UseCase WhitelistUsecase { get; set; }

        [DataMember]
        public BlacklistAction BlacklistAction { get; set; }

        [DataMember]
        public ApplicationExtendedData BlockedApplicationData { get; set; }

        [DataMember]
        public UsedFields Fields { get; set; }

        public EnableApplicationParam(UseCase whitelistUsecase, BlacklistAction blacklistAction, ApplicationExtendedData blockedApplication, UsedFields fields)
        {
            WhitelistUsecase = whitelistUsecase;
            BlockedApplicationData = blockedApplication;
            BlacklistAction = blacklistAction;
            Fields = fields;
        }

        /// <summary>
        /// The netgroup ids are not held by this class and are attached from the argument as
        /// passed. BlockedApplicationData must be set, because its Convert is called directly.
        /// </summary>
        public ServerInfrastructure.EnableApplicationParam Convert(List<int> netgrouIds)
        {
            return new ServerInfrastructure.EnableApplicationParam
            {
                NetgroupIds = netgrouIds,
                BlacklistAction = (int)BlacklistAction,
                Fields = (int)Fields,
                WhitelistUsecase = (int)WhitelistUsecase,
                BlockedApplicationData = BlockedApplicationData.Convert()
            };
        }

        /// <summary>
        /// NetgroupIds on the server object are not carried over, since this class has no member
        /// for them.
        /// </summary>
        public static EnableApplicationParam Convert(ServerInfrastructure.EnableApplicationParam value, int index)
        {
            return new EnableApplicationParam(
                (UseCase)value.WhitelistUsecase, 
                (BlacklistAction)value.BlacklistAction, 
                ApplicationExtendedData.Convert(value.BlockedApplicationData), 
                (UsedFields)value.Fields);
        }
    }
}
