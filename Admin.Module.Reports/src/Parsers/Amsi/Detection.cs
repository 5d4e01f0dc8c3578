/*
 * One detection entry that pairs its data with an engine name, an optional result and a detected
 * flag.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class Detection
	{
		public Data Data { get; set; }

		public string Engine { get; set; }

		public Result Result { get; set; }

		public bool IsDetected { get; set; }
	}

}
