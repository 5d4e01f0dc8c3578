/*
 * Process entry with path, pid, created and modified values, and a parent. FileName derives the
 * last segment of Path, and ToString renders the path with a localized ID label.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast
{

	public sealed class Process
	{

		/// <summary>
		/// Path.GetFileName gives the last segment, so C:\a\b.exe gives b.exe, and a null Path
		/// gives null.
		/// </summary>
		public string FileName => System.IO.Path.GetFileName(Path);

		public string Path { get; set; }

		public int Pid { get; set; }

		public long Created { get; set; }

		public long Modified { get; set; }

		public Parent Parent { get; set; }

		public override string ToString()
		{
			// For example, path C:\x.exe with pid 42 gives "C:\x.exe (label: 42)"; a null Path
			// becomes empty.
			return string.Format("{0} ({1}: {2})", Path ?? string.Empty, ResHelper<Res>.Get("BeastReportDetailsDialog.BeastProcessId"), Pid);
		}
	}
}
