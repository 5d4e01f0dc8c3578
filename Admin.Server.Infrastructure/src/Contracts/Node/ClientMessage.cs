/*
 * Contract for one message tied to a machine and a user, with an optional read flag, date, report
 * id and tenant id; the class is not sealed, so subtypes can extend it.
 */
using System;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	[DataContract(Namespace = "http://contracts.example/mms")]
	public class ClientMessage
	{
		[DataMember()]
		public string Comment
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
		/// Nullable members such as this, MessageDate and ReportId keep an unset value distinct
		/// from false, a default date or 0.
		/// </summary>
		[DataMember()]
		public bool? IsMessageRead
		{
			get;
			set;
		}

		[DataMember()]
		public string MachineName
		{
			get;
			set;
		}

		[DataMember()]
		public string Message
		{
			get;
			set;
		}

		[DataMember()]
		public DateTime? MessageDate
		{
			get;
			set;
		}

		[DataMember()]
		public int? ReportId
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
		public string UserName
		{
			get;
			set;
		}

        /// <summary>
        /// Declared last, but with no Order it serializes alphabetically, after ReportId and before
        /// Type.
        /// </summary>
        [DataMember()]
        public long? TenantId
        {
            get;
            set;
        }
    }
}
