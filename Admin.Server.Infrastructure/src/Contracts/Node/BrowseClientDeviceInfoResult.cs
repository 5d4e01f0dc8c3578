/*
 * Response contract returning device rows as string arrays, with an integer state and an error
 * object; with no Order set they serialize alphabetically as Error, Items, State.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class BrowseClientDeviceInfoResult
    {
        /// <summary>
        /// Each row is a string array of unfixed length, so readers must check bounds before
        /// indexing.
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
