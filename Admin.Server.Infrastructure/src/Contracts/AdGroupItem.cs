/*
 * Serializable data contract for one group entry: a name, its Guid and its parent's Guid as
 * strings, and a Used flag.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AdGroupItem : IExtensibleDataObject
    {
        #region IExtensibleDataObject Members

        /// <summary>
        /// Holds members this contract does not know during deserialization so they are written
        /// back out unchanged; hidden from property grids.
        /// </summary>
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Guid { get; set; }

        [DataMember]
        public string ParentGuid { get; set; }

        [DataMember]
        public bool Used { get; set; }
    }
}
