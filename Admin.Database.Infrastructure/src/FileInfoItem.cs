using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Version and vendor details of one file; MD5 is carried as text.
    /// </summary>
    [DataContract]
    public class FileInfoItem
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string MD5 { get; set; }

        [DataMember]
        public string ProductName { get; set; }

        [DataMember]
        public string Copyright { get; set; }

        [DataMember]
        public string FileVersion { get; set; }

        [DataMember]
        public string FileVendor { get; set; }
    }
}
