/*
 * Result name, plus a Hidden flag that keeps the name out of the details text.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class Result
	{
		public bool Hidden { get; set; }

		public string Name { get; set; }
	}

}
