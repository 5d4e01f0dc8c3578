/*
 * Contract for one URL entry under content control, with a list type code, comment, date added,
 * tenant id and nullable Added, Deleted and IsUndef flags.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Policy
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public sealed class ContentCtrlListEntry
	{
		/// <summary>
		/// These nullable booleans carry three states: true, false, or null when no value was sent.
		/// </summary>
		[DataMember()]
		public bool? Added
		{
			get;
			set;
		}

		[DataMember()]
		public DateTime? DateAdded
		{
			get;
			set;
		}

		[DataMember()]
		public string Comment
		{
			get;
			set;
		}

		[DataMember()]
		public bool? Deleted
		{
			get;
			set;
		}
		
		[DataMember()]
		public bool? IsUndef
		{
			get;
			set;
		}

		[DataMember()]
		public int ListType
		{
			get;
			set;
		}

		[DataMember()]
		public string Url
		{
			get;
			set;
		}

        /// <summary>
        /// Declared last, but it serializes alphabetically between ListType and Url.
        /// </summary>
        [DataMember()]
        public long? TenantId
        {
            get;
            set;
        }
    }
}
