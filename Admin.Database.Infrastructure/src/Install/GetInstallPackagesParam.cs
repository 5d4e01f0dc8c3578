/*
 * Request data for listing install packages: a list of server names and a flag to restrict the
 * result to packages that currently exist.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Install
{
    [DataContract]
    public sealed class GetInstallPackagesParam
    {
        [DataMember]
        public bool GetOnlyCurrentlyExistingPackages { get; set; }

        [DataMember]
        public List<string> ServerNames { get; set; }
    }
}
