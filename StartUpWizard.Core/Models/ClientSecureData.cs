namespace Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models
{
    /// <summary>
    /// What the mms server reports on how well the clients are protected.
    /// </summary>
    public class ClientSecureData
    {
        /// <summary>
        /// Null when the server sends no value, as distinct from false.
        /// </summary>
        public bool? IsMinimumNumberOfClientsSecure { get; set; }

        /// <summary>
        /// The protection technology report to show.
        /// </summary>
        public string ProtectionTechnologyReport { get; set; }
    }
}
