/*
 * Asks for the entries at Path on one machine, named by a server-and-name NameParam, in the given
 * QueryMode.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class FileFolderQueryItem
    {
        [DataMember]
        public NameParam MachineName { get; set; }

        [DataMember]
        public string Path { get; set; }

        [DataMember]
        public QueryType QueryMode { get; set; }
    }
}
