/*
 * Data contract for one patch signature as returned to the console. The string columns pair with
 * the Visible flags of PatchSignaturesParam, which choose the columns the answering server fills.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Patching
{
    /// <summary>
    /// One patch known to the answering server. Columns the request did not ask for stay null.
    /// </summary>
    [DataContract(Namespace = "http://contracts.dalnolio.de/mms")]
    public sealed class PatchSignatureDto
    {
        [DataMember]
        public int ID { get; set; }

        [DataMember]
        public string Title { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Vendor { get; set; }

        [DataMember]
        public string Product { get; set; }

        [DataMember]
        public string Hyperlink { get; set; }

        [DataMember]
        public string LicenseUrl { get; set; }

        [DataMember]
        public string MD5 { get; set; }

        /// <summary>
        /// The enum, DateTime and bool members are value types, so a column the request did not ask
        /// for arrives as its type's default rather than null.
        /// </summary>
        [DataMember]
        public TabPpxpls.Language Language { get; set; }

        [DataMember]
        public TabPpxpls.Platform Platform { get; set; }

        [DataMember]
        public TabPpxpls.Architecture Architecture { get; set; }

        [DataMember]
        public TabPpxpls.Criticality Criticality { get; set; }

        /// <summary>
        /// An unfilled ReleaseDate arrives as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime ReleaseDate { get; set; }

        [DataMember]
        public bool Blacklisted { get; set; }

        [DataMember]
        public bool IsPatch { get; set; }

        [DataMember]
        public bool HasDetails { get; set; }
    }
}
