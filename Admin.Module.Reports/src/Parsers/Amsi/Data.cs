/*
 * Data for one detection: content info, process name, ID, file and thread, stream mode and hash,
 * and a time value; the nullable numbers stay null when the JSON omits them.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Amsi
{
	public class Data
	{
		public Amsi Amsi { get; set; }

		public long? CurrentTime { get; set; }

		public string ProcessFileName { get; set; }

		public string ProcessName { get; set; }

		public long? ProcessId { get; set; }

		public string StreamMode { get; set; }

		public string StreamSha256 { get; set; }

		public long? ThreadId { get; set; }
	}

}
