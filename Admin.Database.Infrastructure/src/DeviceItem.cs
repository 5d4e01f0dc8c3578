/*
 * Describes a device entry as a serializable data contract: an ID, device type, optional bus type,
 * optional whitelist setting and a description. Equality and hashing both use only the type, bus
 * type and whitelist fields.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class DeviceItem
    {
        [DataMember]
        public IDParam ID { get; set; }

        [DataMember]
        public TabDevice.Type DeviceType { get; set; }

        [DataMember]
        public TabDevice.BusType? BusType { get; set; }

        [DataMember]
        public int? AllowWhitelist { get; set; }

        [DataMember]
        public string Description { get; set; }

        /// <summary>
        /// ID and Description are not compared. Two items that differ only in ID or description
        /// therefore count as equal, and a hashed set keeps just one of them.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DeviceItem;
            if (other == null)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;

            return (DeviceType == other.DeviceType && BusType == other.BusType && AllowWhitelist == other.AllowWhitelist);
          
        }
        /// <summary>
        /// Hashes the same three fields that Equals compares, so equal items share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return this.CalcHash(DeviceType, BusType, AllowWhitelist);
        }
    }
}
