/*
 * Carries one patch detect job definition between console and server through DataContract
 * serialization under the shared contracts namespace. Every property marked DataMember is sent,
 * and the schedule fields use enum types from the server models.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Patching
{
    /// <summary>
    /// The definition of a patch detect job. SignatureIDs limits it to those patches; null
    /// detects all.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class DetectJobDto
    {
        [DataMember]
        public string JobName { get; set; }

        [DataMember]
        public int Type { get; set; }

        [DataMember]
        public TabPpxdetectjobconfig.Interval Interval { get; set; }

        [DataMember]
        public DateTime DateTime { get; set; }

        [DataMember]
        public Days Days { get; set; }

        [DataMember]
        public bool AutoDeploy { get; set; }

        [DataMember]
        public bool PatchesOnly { get; set; }

        [DataMember]
        public int MatchMask { get; set; }

        /// <summary>
        /// The DataContract serializer keeps a null list and an empty list distinct, and the class
        /// summary gives the all-patches meaning only to null.
        /// </summary>
        [DataMember]
        public List<int> SignatureIDs { get; set; }
    }
}
