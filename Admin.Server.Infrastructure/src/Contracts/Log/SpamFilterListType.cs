/*
 * Spam filter list kind. Numbering starts at 1, so zero names no member.
 */
using System;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log
{
	[Serializable]
	public enum SpamFilterListType
	{
		Whitelist = 1,
		Blacklist = 2,
	}
}
