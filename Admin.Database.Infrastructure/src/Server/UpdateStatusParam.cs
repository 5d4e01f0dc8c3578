/*
 * Carries an update-status report for a server and maps it onto the update contract's
 * UpdateStatus.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server
{
    [DataContract]
    public class UpdateStatusParam
    {
        [DataMember]
        public bool DoAvStatus { set; get; }

        [DataMember]
        public bool IsSecondaryServer { set; get; }

        [DataMember]
        public int State { set; get; }

        [DataMember]
        public DateTime TimeReturn { set; get; }

        [DataMember]
        public DateTime TimeSuccessfully { set; get; }

        /// <summary>
        /// Sets all five properties at once.
        /// </summary>
        public UpdateStatusParam(bool doAVStatus, bool isSecondaryServer, int state, DateTime timeReturn, DateTime timeSuccessfully)
        {
            DoAvStatus = doAVStatus;
            IsSecondaryServer = isSecondaryServer;
            State = state;
            TimeReturn = timeReturn;
            TimeSuccessfully = timeSuccessfully;
        }

        /// <summary>
        /// Builds an UpdateStatus from DoAvStatus, State, TimeReturn and TimeSuccessfully;
        /// IsSecondaryServer is not part of the result.
        /// </summary>
        public Admin.Server.Infrastructure.Contracts.Update.UpdateStatus Convert()
        {
            return new Admin.Server.Infrastructure.Contracts.Update.UpdateStatus()
            {
                DoAvStatus = DoAvStatus,
                State = State,
                TimeReturn = TimeReturn,
                TimeSuccessfully = TimeSuccessfully
            };
        }
    }
}
