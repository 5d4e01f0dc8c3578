/*
 * Models a device-control exception entry (identity data, device and exception type, access,
 * active state and change flags) as a data contract with a copy constructor, value equality,
 * hashing and two-way conversion with the contracts DeviceCtrlException. The copy constructor and
 * both Convert methods carry all twelve properties. Equals compares all twelve, and it compares
 * the DatabaseHash bytes by content. GetHashCode leaves DatabaseHash out, so it stays consistent
 * with that content comparison.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabClientdevicewhitelist;
using System.Linq;
using System.Runtime.Serialization;
using _Contracts = Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.PolicyManager
{
    [DataContract]
    public class DeviceExceptionItem
    {
        [DataMember]
        public string ExceptionID { get; set; }

        [DataMember]
        public bool IsDefinedForSelectedNetgroupID { get; set; }

        /// <summary>
        /// Type resolves to the nested type brought in by the static import of
        /// TabClientdevicewhitelist, while DeviceType names its TabDevice type in full.
        /// </summary>
        [DataMember]
        public Type Type { get; set; }

        [DataMember]
        public Admin.Server.Infrastructure.Models.TabDevice.Type DeviceType { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public bool IsActive { get; set; }

        [DataMember]
        public ClientDeviceWhitelistAccess Access { get; set; }

        [DataMember]
        public bool Undef { get; set; }

        [DataMember]
        public bool Deleted { get; set; }

        [DataMember]
        public bool Added { get; set; }

        /// <summary>
        /// Gets or sets the raw device identities data
        /// </summary>
        /// <value> The identities.</value>
        [DataMember]
        public string Identities { get; set; }

        /// <summary>
        /// Gets or sets the database hash for idenfying changes.
        /// </summary>
        /// <value> The database hash.</value>
        [DataMember]
        public byte[] DatabaseHash { get; set; }
        /// <summary>
        /// Needed by the object initializer in the static Convert.
        /// </summary>
        public DeviceExceptionItem()
        { }
        /// <summary>
        /// Copies field by field; a null source leaves every property at its default instead of
        /// throwing.
        /// </summary>
        public DeviceExceptionItem(DeviceExceptionItem source)
        {
            if (source != null)
            {
                ExceptionID = source.ExceptionID;
                Type = source.Type;
                DeviceType = source.DeviceType;
                IsActive = source.IsActive;
                Access = source.Access;
                Undef = source.Undef;
                Deleted = source.Deleted;
                Added = source.Added;
                Description = source.Description;
                // Only the array reference is copied, so both items share one byte array, and
                // changing its bytes through either item shows in the other.
                DatabaseHash = source.DatabaseHash;
                IsDefinedForSelectedNetgroupID = source.IsDefinedForSelectedNetgroupID;
                Identities = source.Identities;
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as DeviceExceptionItem;

            // If parameter is null return false.
            if (other == null)
            {
                return false;
            }

            // if they are the same memory reference, then they are the same
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // DatabaseHash matches when both references are the same (including both null) or when
            // both arrays hold equal bytes in order. For example, new byte[]{1,2} and another new
            // byte[]{1,2} are equal, but null and an empty array are not.
            return this.ExceptionID == other.ExceptionID
                && this.Access == other.Access
                && this.IsActive == other.IsActive
                && this.Type == other.Type
                && this.DeviceType == other.DeviceType
                && this.Description == other.Description
                && this.Identities == other.Identities
                && this.Undef == other.Undef
                && this.Deleted == other.Deleted
                && this.IsDefinedForSelectedNetgroupID == other.IsDefinedForSelectedNetgroupID
                && this.Added == other.Added
                && (this.DatabaseHash == other.DatabaseHash
                    || (this.DatabaseHash != null && other.DatabaseHash != null && this.DatabaseHash.SequenceEqual(other.DatabaseHash)));

        }

        public override int GetHashCode()
        {
            // DatabaseHash is not passed in, so items differing only in DatabaseHash hash alike;
            // Equals still separates them. Arrays with equal contents therefore never produce
            // different hashes for equal items.
            return this.CalcHash(this.ExceptionID,
                                 this.Type,
                                 this.DeviceType,
                                 this.IsActive,
                                 this.Access,
                                 this.Description,
                                 this.Undef,
                                 this.Deleted,
                                 this.Added,
                                 this.Identities,
                                 this.IsDefinedForSelectedNetgroupID);
        }


        /// <summary>
        /// Converts the <see cref="DeviceExceptionItem"/> to <see cref="_Contracts.DeviceCtrlException"/>
        /// </summary>
        /// <returns></returns>
        public _Contracts.DeviceCtrlException Convert()
        {
            // Enums are sent as their int values, and DatabaseHash passes the same array reference
            // rather than a copy.
            return new _Contracts.DeviceCtrlException()
            {
                Access = (int)Access,
                Description = Description,
                Deleted = Deleted,
                Added = Added,
                Type = (int)Type,
                DeviceType = (int)DeviceType,
                DatabaseHash = DatabaseHash,
                ExceptionId = ExceptionID,
                Identities = Identities,
                IsActive = IsActive,
                IsDefinedForSelectedNetgroupId = IsDefinedForSelectedNetgroupID,
                Undef = Undef,
            };
        }

        /// <summary>
        /// Each int is cast back to its enum without validation, so an undefined number is kept as
        /// a raw enum value.
        /// </summary>
        public static DeviceExceptionItem Convert(_Contracts.DeviceCtrlException value)
        {
            return new DeviceExceptionItem
            {
                Access = (ClientDeviceWhitelistAccess)value.Access,
                Description = value.Description,
                Deleted = value.Deleted,
                Added = value.Added,
                Type = (Type)value.Type,
                DeviceType = (Admin.Server.Infrastructure.Models.TabDevice.Type)value.DeviceType,
                DatabaseHash = value.DatabaseHash,
                ExceptionID = value.ExceptionId,
                Identities = value.Identities,
                IsActive = value.IsActive,
                IsDefinedForSelectedNetgroupID = value.IsDefinedForSelectedNetgroupId,
                Undef = value.Undef,
            };
        }
    }
}
