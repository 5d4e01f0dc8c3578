/*
 * Describes an install package download by its URI, a file name and a server name, as a
 * serializable data contract.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install
{
    [DataContract]
    public sealed class DownloadInstallPackageParam
    {
        [DataMember]
        public string DownloadUri { get; set; }

        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public string ServerName { get; set; }
    }
}
