namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    /*
     * This class implements all constants constants defined in table reportdocumentconfig
     */
	public static class TabReportdocumentconfig
	{
		[System.Serializable]
		public enum Type
		{
			Default = 0,
		}
	}
}
