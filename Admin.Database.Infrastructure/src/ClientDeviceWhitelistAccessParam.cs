/*
 * Holds the active flag and access value of a device whitelist entry, with value equality over
 * those two members so instances can be compared by content or used as dictionary keys.
 */
using System.Runtime.Serialization;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class ClientDeviceWhitelistAccessParam
	{
		[DataMember]
		public bool? Active { get; set; }

		[DataMember]
		public ClientDeviceWhitelistAccess Access { get; set; }

		public bool IsSame(object obj)
		{
			var c = obj as ClientDeviceWhitelistAccessParam;
			return Active == c.Active
			       && Access == c.Access;
		}

		public ClientDeviceWhitelistAccessParam()
		{ }

		/// <summary>
		/// A null source leaves Active null and Access at its default value, the same as the
		/// parameterless constructor.
		/// </summary>
		public ClientDeviceWhitelistAccessParam(ClientDeviceWhitelistAccessParam item)
		{
			if (item != null)
			{
				Active = item.Active;
				Access = item.Access;
			}
		}

		public override bool Equals(object obj)
		{
			var item = obj as ClientDeviceWhitelistAccessParam;
			if (item == null)
			{
				return false;
			}

			if (ReferenceEquals(this, item))
			{
				return true;
			}

			return Active == item.Active
					&& Access == item.Access;
		}

		/// <summary>
		/// Passes the same two members that Equals compares, so equal instances give the same hash
		/// inputs.
		/// </summary>
		public override int GetHashCode()
		{
			return ObjectExtensions.CalcHash(this, Access, Active);
		}
	}
}
