/*
 * Serializable chart slice that holds a count and a description, plus a tooltip text built from
 * both.
 */
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class ChartItem
    {
        /// <summary>
        /// Count of items in this classification
        /// </summary>
        [DataMember]
        public int Count { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// Read-only and without DataMember, so it is not serialized; for example, Description "A"
        /// and Count 4 give "A: 4".
        /// </summary>
        public string ToolTip
        {
            get
            {
                return string.Format("{0}: {1}", Description, Count);
            }
        }
    }
}
