/*
 * Data contract for a file and folder browse result: an error value plus the listed items.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;

    [DataContract]
    public sealed class FileFolderResult
    {
        [DataMember]
        public BrowseClientResultError Error { get; set; }

        /// <summary>
        /// Starts as an empty list, so a result built in code never holds null here and items can
        /// be added directly.
        /// </summary>
        [DataMember]
        public List<FileFolderResultItem> FileFolderItems { get; set; } = new List<FileFolderResultItem>();
    }
}
