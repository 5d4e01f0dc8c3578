/*
 * Kind of item when browsing a client; the explicit values continue from 3.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Node
{
	public enum BrowseClientFileType
	{
		None,
		Exe,
		Arc,

		DIR = 3,
		FILES = 4,
		DIR_AND_FILES = 5,
	}
}
