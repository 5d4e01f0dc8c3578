/*
 * Asks for file details at Path on one machine, named by a server-and-name NameParam.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class FileInfoQuery
    {
        [DataMember]
        public NameParam MachineName { get; set; }

        [DataMember]
        public string Path { get; set; }
    }
}
