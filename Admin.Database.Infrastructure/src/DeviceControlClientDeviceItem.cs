/*
 * Describes the access setting for one device type as a serializable data contract, with optional
 * start and end dates and an undefined flag. Equality and hashing both use all five fields, so two
 * instances with the same values count as one item in hashed collections. The copy constructor and
 * the two Convert methods move these values to and from DeviceCtrlDevice. On the way, the enum
 * members are turned into plain ints and back, and a null Access stays null.
 */
using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
    [DataContract]
    public class DeviceControlClientDeviceItem
    {
        [DataMember]
        public TabDevice.Type DeviceType { get; set; }

        [DataMember]
        public TabClientdevice.Access? Access { get; set; }

        [DataMember]
        public DateTime? StartDate { get; set; }

        [DataMember]
        public bool? IsUndef { get; set; }

        [DataMember]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Equal only when device type, access, undefined flag and both dates all match. For the
        /// nullable members, two nulls compare as equal, so two items with no Access and no dates
        /// can still be equal. A null argument or an object of another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as DeviceControlClientDeviceItem;
            if (other == null)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;

            if (DeviceType == other.DeviceType)
            {
                if (Access == other.Access && IsUndef == other.IsUndef && StartDate == other.StartDate && EndDate == other.EndDate)
                    return true;
            }

            return false;
        }
        public override int GetHashCode()
        {
            // Hashes exactly the five fields that Equals compares. Equal items must land on the
            // same hash, so this call and Equals have to change together.
            return this.CalcHash(DeviceType, Access, StartDate, EndDate, IsUndef);
        }

        public DeviceControlClientDeviceItem() { }
        /// <summary>
        /// A null source leaves every field at its default: DeviceType at the enum's zero value and
        /// the nullable members null.
        /// </summary>
        public DeviceControlClientDeviceItem(DeviceControlClientDeviceItem other)
        {
            if (other != null)
            {
                Access = other.Access;
                DeviceType = other.DeviceType;
                StartDate = other.StartDate;
                EndDate = other.EndDate;
                IsUndef = other.IsUndef;
            }
        }

        /// <summary>
        /// Access and DeviceType become ints for DeviceCtrlDevice, and a null Access is kept as
        /// null rather than cast.
        /// </summary>
        public DeviceCtrlDevice Convert()
        {
            return new DeviceCtrlDevice
            {
                Access = this.Access != null ? (int?)this.Access : null,
                DeviceType = (int)this.DeviceType,
                StartDate = this.StartDate,
                EndDate = this.EndDate,
                IsUndef = this.IsUndef
            };
        }
        /// <summary>
        /// Reverse of the instance Convert. The ints are cast back to the enum types, and value
        /// must not be null because its members are read directly.
        /// </summary>
        public static DeviceControlClientDeviceItem Convert(DeviceCtrlDevice value)
        {
            return new DeviceControlClientDeviceItem
            {
                Access = value.Access != null ? (TabClientdevice.Access?)value.Access : null,
                DeviceType = (TabDevice.Type)value.DeviceType,
                StartDate = value.StartDate,
                EndDate = value.EndDate,
                IsUndef = value.IsUndef
            };
        }
    }
}
