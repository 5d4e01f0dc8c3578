using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The anti spam list item.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class AntiSpamListItem
    {
        /// <summary>
        /// Gets or sets the Added.
        /// </summary>
        [DataMember]
        public bool Added { get; set; }
        /// <summary>
        /// Gets or sets the Deleted.
        /// </summary>
        [DataMember]
        public bool Deleted { get; set; }
        /// <summary>
        /// Gets or sets the Entry.
        /// </summary>
        [DataMember]
        public string Entry { get; set; }
        /// <summary>
        /// Gets or sets the Id.
        /// </summary>
        [DataMember]
        public int? Id { get; set; }
        /// <summary>
        /// Gets or sets the IsUndef.
        /// </summary>
        [DataMember]
        public bool IsUndef { get; set; }
    }
}
