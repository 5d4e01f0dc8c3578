using System;
using System.Runtime.Serialization;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

namespace Dalnolio.AntiVirus.Business.Admin.Database.PolicyManager.Infrastructure
{
	/// <summary>
	/// Request to add one URL with a description to a content control list of the given profile
	/// type.
	/// </summary>
	[DataContract]
	public class AddContentCtrlWhiteBlacklistItemParam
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
		/// Gets or sets the url to be added in the list
		/// </summary>
		[DataMember]
		public string Url { get; set; }

		/// <summary>
		/// Gets or sets the description of the item
		/// </summary>
		[DataMember]
		public string Description { get; set; }

		/// <summary>
		/// Gets or sets the content profile type
		/// </summary>
		[DataMember]
		public TabProfile.Type ProfileType { get; set; }

		public Admin.Server.Infrastructure.Contracts.Policy.AddContentCtrlWhiteBlacklistParam Convert(int[] netgroupIds)
		{
			// ProfileType is sent as its underlying integer, so the enum values must match the
			// server's profile codes. Netgroup ids come from the argument, not from NetgroupIds.
			return new Admin.Server.Infrastructure.Contracts.Policy.AddContentCtrlWhiteBlacklistParam
			{
				Description = Description,
				Url = Url,
				ProfileType = (int)ProfileType,
				NetgroupIds = netgroupIds
			};
		}
	}
}
