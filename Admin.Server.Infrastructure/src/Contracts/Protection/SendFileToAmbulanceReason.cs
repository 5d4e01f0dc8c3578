/*
 * Reason given when sending a file to the ambulance; Suspicion is 0 and so is the default.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Protection
{
	[Serializable]
	public enum SendFileToAmbulanceReason
	{
		Suspicion,
		Infection,
		Info,
		Unknown
	}
}
