/*
 * Mode values for this client e-mail option: Auto, Interval or NoDownload.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
	[Serializable]
	public enum ClientParamEMailOptionsModusDLType
	{
		Auto,
		Interval,
		NoDownload,
	}
}
