/*
 * Data contract returning two lists of engine ids, A and B, plus a version string. Through
 * IExtensibleDataObject, members unknown to this contract are kept during deserialization.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Update {
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class GetAvailableEnginesResult : IExtensibleDataObject {
        [DataMember]
        public List<int> AvailableEnginesA { get; set; }

        [DataMember]
        public List<int> AvailableEnginesB { get; set; }

        [DataMember]
        public string SysSecVersion { get; set; }

        #region IExtensibleDataObject Members

        /// <summary>
        /// Hidden from property grids; holds the unknown members for the round trip.
        /// </summary>
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
    }
}
