namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table nodelist
     */
	public static class TabNodeList
	{
	}
}
