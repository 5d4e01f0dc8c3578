using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job
{
    /// <summary>
    /// Init configuration data user for MS Exchange scanning job. Used for modelling its initial parameters
    /// </summary>
    [DataContract]
    public class InitExchangeScanJobData
    {
        /// <summary>
        /// Gets or sets the names of the exchange folders.
        /// </summary>
        /// <value> The exchange folders.</value>
        [DataMember]
        public List<string> ExchangeFolders { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether should close gap only.
        /// </summary>
        /// <value>
        /// <c>true</c> if should close gap only; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsCloseGapOnly { get; set; }
    }
}
