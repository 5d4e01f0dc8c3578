/*
 * Contract for one device-control exception: an id string, device and exception type codes, an
 * access value, identities and description text, a byte-array hash, and Added, Deleted, IsActive,
 * Undef and per-netgroup flags.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class DeviceCtrlException
	{
		/// <summary>
		/// Unlike DeviceCtrlDevice, every value member here is non-nullable, so missing elements
		/// read back as 0 or false.
		/// </summary>
		[DataMember()]
		public int Access
		{
			get;
			set;
		}

		[DataMember()]
		public bool Added
		{
			get;
			set;
		}

		/// <summary>
		/// An opaque byte array, which DataContractSerializer encodes as base64 text.
		/// </summary>
		[DataMember()]
		public byte[] DatabaseHash
		{
			get;
			set;
		}

		[DataMember()]
		public bool Deleted
		{
			get;
			set;
		}

		[DataMember()]
		public string Description
		{
			get;
			set;
		}

		[DataMember()]
		public int DeviceType
		{
			get;
			set;
		}

		[DataMember()]
		public string ExceptionId
		{
			get;
			set;
		}

		[DataMember()]
		public string Identities
		{
			get;
			set;
		}

		[DataMember()]
		public bool IsActive
		{
			get;
			set;
		}

		[DataMember()]
		public bool IsDefinedForSelectedNetgroupId
		{
			get;
			set;
		}

		[DataMember()]
		public int Type
		{
			get;
			set;
		}

		[DataMember()]
		public bool Undef
		{
			get;
			set;
		}
	}
}
