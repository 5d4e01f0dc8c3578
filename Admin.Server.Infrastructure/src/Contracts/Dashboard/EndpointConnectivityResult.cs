using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
    /// <summary>
    /// The endpoint connectivity result.
    /// </summary>
    [DataContract(Namespace = "http://contracts.example/mms")]
    public class EndpointConnectivityResult
    {
        /// <summary>
        /// Gets or sets the Name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the Result.
        /// </summary>
        [DataMember]
        public EndpointConnectivity Result { get; set; }
    }
}
