/*
 * Asks to delete the listed file names, with one DeleteFileType value that applies to the whole
 * request.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server
{
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class DeleteFileParam
    {
        /// <summary>
        /// A null list and an empty list are distinct on the wire.
        /// </summary>
        [DataMember]
        public List<string> Files { get; set; }
        [DataMember]
        public DeleteFileType Type { get; set; }
    }
}
