/*
 * Names the backup files to import together with their password.
 */
using System.ComponentModel;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class ImportBackupFileParam : IExtensibleDataObject
    {
        /// <summary>
        /// Because the class implements IExtensibleDataObject, the serializer stores incoming
        /// members it does not know here, so they survive a round trip. The property has no
        /// DataMember attribute, and Browsable(false) hides it from property grids.
        /// </summary>
        [Browsable(false)]
        public ExtensionDataObject ExtensionData { get; set; }
        [DataMember]
        public string[] Files { get; set; }
        [DataMember]
        public string Password { get; set; }
    }
}
