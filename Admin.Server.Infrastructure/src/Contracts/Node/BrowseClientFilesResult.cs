/*
 * Response contract returning entries as string-array rows plus an integer State and an error
 * object, shaped like the device-info browse result.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class BrowseClientFilesResult
    {
        /// <summary>
        /// The list may be null or empty; each element is one row of strings.
        /// </summary>
        [DataMember()]
        public List<string[]> Items
        {
            get;
            set;
        }

        [DataMember()]
        public int State
        {
            get;
            set;
        }

        [DataMember()]
        public BrowseClientResultError Error
        {
            get;
            set;
        }
    }
}
