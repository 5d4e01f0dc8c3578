/*
 * Root of the deserialized extended data: detections, engines, modules, machine and user;
 * ToDetailsText reads all but Modules.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{

	public class AmsiReportExtendedData
	{
		public List<Detection> Detections { get; set; }

		public Engines Engines { get; set; }

		public Machine Machine { get; set; }

		public Modules Modules { get; set; }

		public User User { get; set; }
	}

}
