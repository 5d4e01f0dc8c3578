/*
 * Data contract for a device browse result: a BrowseClientResultError value from the server
 * contracts and the device items, whose list has no initializer and stays null until assigned.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using BrowseClientResultError = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node.BrowseClientResultError;

    [DataContract]
    public sealed class DeviceInfoResult
    {
        [DataMember]
        public BrowseClientResultError Error { get; set; }

        [DataMember]
        public List<DeviceInfoItem> Items { get; set; }
    }
}
