using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	[Serializable]
	public enum BrowseClientResultError
	{
		/// <summary>
		/// None is 0, so an unset result holds it.
		/// </summary>
		None,
		DuplicateMachineName,
		// The path asked for is not on the client
		FileNotFound,

		// Other names for the members above
		NONE = None,
		NO_ERROR = None,
		Success = None,
		NotClearlyIdentifiable = DuplicateMachineName,
		BrowseServerMachine = DuplicateMachineName,
	}
}
