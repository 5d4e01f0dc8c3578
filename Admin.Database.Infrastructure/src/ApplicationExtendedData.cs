using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    /// <summary>
    /// Represents extended technical information about an application.
    /// </summary>
    [DataContract]
    public class ApplicationExtendedData
    {
        /// <summary>
        /// Gets or sets the file name of the application.
        /// </summary>
        [DataMember]
        public string FileName { get; set; }

        /// <summary>
        /// Gets or sets the checksum of the application.
        /// </summary>
        [DataMember]
        public string Checksum { get; set; }

        /// <summary>
        /// Gets or sets the product name of the application.
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the start version of the application.
        /// </summary>
        [DataMember]
        public string VersionStart { get; set; }

        /// <summary>
        /// Gets or sets the end version of the application.
        /// </summary>
        [DataMember]
        public string VersionEnd { get; set; }

        /// <summary>
        /// Gets or sets the copyright of the application.
        /// </summary>
        [DataMember]
        public string Copyright { get; set; }

        /// <summary>
        /// Gets or sets the vendor of the application.
        /// </summary>
        [DataMember]
        public string Vendor { get; set; }

        /// <summary>
        /// Converts this instance to its <see cref="Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy.ApplicationExtendedData"/> equivalent.
        /// </summary>
        /// <returns>The <see cref="Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy.ApplicationExtendedData"/> equivalent.</returns>
        public Admin.Server.Infrastructure.Contracts.Policy.ApplicationExtendedData Convert()
        {
            // All seven strings are copied as they are. A new property must be added here and in
            // the static Convert below.
            return new Admin.Server.Infrastructure.Contracts.Policy.ApplicationExtendedData
                       {
                           Checksum = Checksum,
                           Copyright = Copyright,
                           FileName = FileName,
                           ProductName = ProductName,
                           Vendor = Vendor,
                           VersionEnd = VersionEnd,
                           VersionStart = VersionStart
                       };
        }

        /// <summary>
        /// Converts a <see cref="Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy.ApplicationExtendedData"/>
        /// to an instance of the <see cref="Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ApplicationExtendedData"/> class.
        /// </summary>
        /// <param name="value">The <see cref="Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy.ApplicationExtendedData"/> instance to convert.</param>
        /// <returns>An instance of the <see cref="Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ApplicationExtendedData"/> class.</returns>
        public static ApplicationExtendedData Convert(
            Admin.Server.Infrastructure.Contracts.Policy.ApplicationExtendedData value)
        {
            // A null value throws NullReferenceException. The contract type has the same simple
            // name, so it is always written fully qualified.
            return new ApplicationExtendedData
                       {
                           Checksum = value.Checksum,
                           Copyright = value.Copyright,
                           FileName = value.FileName,
                           ProductName = value.ProductName,
                           Vendor = value.Vendor,
                           VersionEnd = value.VersionEnd,
                           VersionStart = value.VersionStart
                       };
        }
    }
}
