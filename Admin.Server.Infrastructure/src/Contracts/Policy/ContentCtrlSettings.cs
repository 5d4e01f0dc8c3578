/*
 * Settings contract for content control, holding notify and HTTP audit flags, a nullable user
 * type, the category list and the URL entries built from ContentCtrlListEntry.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ContentCtrlSettings
	{
		[DataMember()]
		public bool? AskNotify
		{
			get;
			set;
		}

		[DataMember()]
		public bool? AuditHttp
		{
			get;
			set;
		}

		/// <summary>
		/// Categories and ListEntries are not initialized by this class and arrive null when
		/// absent.
		/// </summary>
		[DataMember()]
		public List<ContentCtrlCategory> Categories
		{
			get;
			set;
		}

		[DataMember()]
		public List<ContentCtrlListEntry> ListEntries
		{
			get;
			set;
		}

		[DataMember()]
		public int? UserType
		{
			get;
			set;
		}
	}
}
