/*
 * Names a server, a password and the archive paths to import, together in one request.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure
{
	[DataContract]
	public class ImportBackupArchivesParam
	{
		[DataMember]
		public string ServerName { get; set; }

		[DataMember]
		public string Password { get; set; }

		[DataMember]
		public List<string> Paths { get; set; }
	}
}
