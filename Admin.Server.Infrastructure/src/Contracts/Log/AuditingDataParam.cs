/*
 * Request contract for an audit entry: a type, string-to-string data, a node number, a server and
 * a user. It implements IExtensibleDataObject, so data members this type does not declare are kept
 * in ExtensionData and written back when the object is serialized again.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ComponentModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class AuditingDataParam : IExtensibleDataObject
    {
        [DataMember]
        public AuditingDataType AuditingType { get; set; }

        [DataMember]
        public Dictionary<string, string> Data { get; set; }

        [Browsable(false)]
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        [DataMember]
        public int Node { get; set; }

        [DataMember]
        public string Server { get; set; }

        [DataMember]
        public string User { get; set; }

        /// <summary>
        /// DataContractSerializer does not run constructors, so these defaults apply only to
        /// objects built in code. A received instance whose message lacks Data has it null, not
        /// empty.
        /// </summary>
        public AuditingDataParam(AuditingDataType auditingDataType = AuditingDataType.Undefinded)
        {
            AuditingType = auditingDataType;
            Data = new Dictionary<string, string>(0);
        }
    }

}
