using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
    /// <summary>
    /// The proxy settings.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public sealed class ProxySettings
    {
        /// <summary>
        /// Gets or sets the Enabled.
        /// </summary>
        [DataMember]
        public bool? Enabled { get; set; }
        /// <summary>
        /// Gets or sets the Password.
        /// </summary>
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// Gets or sets the Port.
        /// </summary>
        [DataMember]
        public string Port { get; set; }
        /// <summary>
        /// Gets or sets the Server.
        /// </summary>
        [DataMember]
        public string Server { get; set; }
        /// <summary>
        /// Gets or sets the Username.
        /// </summary>
        [DataMember]
        public string Username { get; set; }
    }
}
