/*
 * Data contract for a single file lookup: the file info item and a BrowseClientResultError value
 * from the server contracts.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Runtime.Serialization;
    using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;

    [DataContract]
    public sealed class FileInfoResult
    {
        [DataMember]
        public FileInfoItem FileInfo { get; set; }

        [DataMember]
        public BrowseClientResultError Error { get; set; }
    }
}
