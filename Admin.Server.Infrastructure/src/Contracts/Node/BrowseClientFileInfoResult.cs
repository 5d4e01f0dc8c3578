/*
 * Response contract with a single string-array Item, an integer State and an error object, the
 * single-entry counterpart of the list-shaped browse results.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class BrowseClientFileInfoResult
    {
        /// <summary>
        /// Item can be null when nothing was sent for it, so check it before indexing.
        /// </summary>
        [DataMember()]
        public string[] Item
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
