using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Netgroups
{
    /// <summary>
    /// Move one ClientGroup into another by sending this packet.
    /// </summary>
    [DataContract]
    public sealed class MoveGroupParam
    {
        /// <summary>
        /// Gets or sets name of the server.
        /// </summary>
        [DataMember]
        public string ServerName { get; set; }

        /// <summary>
        /// Gets or sets the source netgroup identifier from the clientgroup that should be moved.
        /// </summary>
        [DataMember]
        public int SourceNetgroupId { get; set; }

        /// <summary>
        /// Gets or sets the target netgroup identifier of the clientgroup the other group should be moved into.
        /// </summary>
        [DataMember]
        public int TargetNetgroupId { get; set; }
    }
}
