/*
 * Report details: process, file and registry lists, additional text, a signature string in
 * Reportstring, and a CanAutoWhitelist flag.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast
{

	public sealed class Data
	{
		public List<Process> Processes { get; set; }

		public List<File> Files { get; set; }

		public List<Registry> Registry { get; set; }

		public string Additional { get; set; }

		public bool CanAutoWhitelist { get; set; }

		public string Reportstring { get; set; }
	}
}
