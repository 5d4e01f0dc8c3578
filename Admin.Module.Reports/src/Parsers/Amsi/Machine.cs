/*
 * Machine name and OS version, shown in the machine section when not blank.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class Machine
	{
		public string Name { get; set; }

		public string OsVersion { get; set; }
	}

}
