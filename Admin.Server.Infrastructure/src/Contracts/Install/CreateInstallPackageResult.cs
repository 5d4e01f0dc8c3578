/*
 * Outcome returned by the three package creation operations in IInstallWcfController.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Install
{
	[Serializable]
	public enum CreateInstallPackageResult
	{
		Started,
		AlreadyRunning,
		SignatureUpdateNeccessary,
	}
}
