/*
 * Connectivity state of an endpoint; None is first, so it is the zero default.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard
{
	[Serializable]
	public enum EndpointConnectivity
	{
		None,
		Reachable,
		NotReachableWarn,
		NotReachableError,
	}
}
