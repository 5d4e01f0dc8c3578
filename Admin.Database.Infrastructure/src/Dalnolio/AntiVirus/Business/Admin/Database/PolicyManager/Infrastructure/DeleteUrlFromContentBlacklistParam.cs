using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure
{
	/// <summary>
	/// Request to remove one URL from the content blacklist.
	/// </summary>
	[DataContract]
	public sealed class DeleteUrlFromContentBlacklistParam
	{
		/// <summary>
		/// Gets or sets the netgroup ids parameter.
		/// </summary>
		/// <value>
		/// The id.
		/// </value>
		[DataMember]
		public IDsParam NetgroupIds { get; set; }

		/// <summary>
		/// Gets or sets the url
		/// </summary>
		[DataMember]
		public string Url { get; set; }

		/// <summary>
		/// Converts this instance.
		/// </summary>
		/// <returns></returns>
		public Admin.Server.Infrastructure.Contracts.Policy.DeleteUrlFromContentBlacklistParam Convert(int[] netgroupIds)
		{
			// The server request takes netgroup ids from the argument as given; NetgroupIds is not
			// read here.
			return new Admin.Server.Infrastructure.Contracts.Policy.DeleteUrlFromContentBlacklistParam
			{
				Url = Url,
				NetgroupIds = netgroupIds
			};
		}
	}
}
