namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table client
     */
	public static class TabClient_Legacy
	{
	}
}
