/*
 * Root of the deserialized report data; ToDetailsText reads only Threat, Logonly and Data.
 */
using System.Collections.Generic;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast
{
	
	public sealed class BeastReportExtendedData
	{
		public string Type { get; set; }

		public string Header { get; set; }

		public string Footer { get; set; }

		public string Threat { get; set; }

		public bool Logonly { get; set; }

		public Data Data { get; set; }

		public List<string> Actions { get; set; }

		public List<string> ActionsCancel { get; set; }
	}
}
