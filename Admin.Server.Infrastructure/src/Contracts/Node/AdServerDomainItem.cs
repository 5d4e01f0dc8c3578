/*
 * Row contract for one server/domain entry, with its id, error text, edit and delete flags, and an
 * optional last sync time.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class AdServerDomainItem
	{
		[DataMember()]
		public string AdError
		{
			get;
			set;
		}

		[DataMember()]
		public string ADServerName
		{
			get;
			set;
		}

		[DataMember()]
		public bool Deleteable
		{
			get;
			set;
		}

		[DataMember()]
		public string Domain
		{
			get;
			set;
		}

		[DataMember()]
		public bool Editable
		{
			get;
			set;
		}

		[DataMember()]
		public int Id
		{
			get;
			set;
		}

		/// <summary>
		/// Nullable, so an absent timestamp deserializes as null rather than DateTime.MinValue.
		/// </summary>
		[DataMember()]
		public DateTime? LastSyncTimestamp
		{
			get;
			set;
		}
	}
}
