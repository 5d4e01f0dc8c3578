/*
 * Kind of Exchange content: public folders or mailboxes.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Exchange
{
	public enum ExchangeFilesType
	{
		PublicFolders,
		MailBoxes,
	}
}
