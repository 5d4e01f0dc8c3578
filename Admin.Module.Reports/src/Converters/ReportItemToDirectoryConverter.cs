/*
 * Builds the short location or detail text shown for a report entry, choosing its source by the
 * entry's sender. Exploit-protection and anti-ransomware entries get text parsed from their
 * extended data. Scanner and install entries return the file name unchanged, and device-control
 * entries list friendly names of matching items. For other senders the text is, in order, the
 * archive name for Exchange senders, keyboard device properties, the address part of the file
 * name, or the file's directory. Cases that match nothing yield an empty string, and
 * ParseExploitInfoString also feeds GetAuditingExploitProtectionInfo.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;
	using Controls.Converters;
	using Controls.Helpers;
	using Database.Infrastructure;
	using Database.Infrastructure.Helper;
	using Database.Infrastructure.Report;
	using Infrastructure.Helpers;
	using Resources;
	using Server.Infrastructure.Models;
	using Res = Controls.Resources.Res;
	using Sender = Server.Infrastructure.Models.TabReport.Sender;

	public class ReportItemToDirectoryConverter
	{
		/// <summary>
		/// Lazy quantifier, so each &lt;item&gt; element in a string holding several is captured
		/// separately rather than as one span.
		/// </summary>
		private static readonly Regex _regexItem = new Regex(@"<item>(?<value>.*?)</item>");

		private static readonly Regex _regexFriendlyname =
			new Regex(@"<friendlyname>(?<value>.*)</friendlyname>");

		/// <summary>
		/// Marker for items whose data element has type 1, built with the invariant culture so the
		/// number is always written as "1".
		/// </summary>
		private static readonly string _dataType = @"<data type=""" + 1.ToString(CultureInfo.InvariantCulture) + @""">";

		private static readonly Regex _regexMdmLocateItem = new Regex(@"<data>(?<value>.*)</data>");
		private static readonly Regex _regexMacAddress = new Regex(@"<mac>(?<value>.*)</mac>");

		public static string Convert(ReportItem report)
		{
			if (report.Sender == Sender.ExploitProtection)
			{
				return GetExploitInfoString(report);
			}

			if (report.Sender == Sender.AntiRansomware)
			{
				return GetAntiRansomwareInfoString(report);
			}

			if (report.Sender == Sender.ManualScanner || report.Sender == Sender.PPXInstall || report.Sender == Sender.ExchangeScanner)
			{
				return report.FileName;
			}

			// Device-control entries with empty extended data skip the else branch and fall
			// through to the empty string at the end.
			if (report.Sender == Sender.DeviceControl)
			{
				if (!string.IsNullOrEmpty(report.ExtendedData))
				{
					var stringBuilder = new StringBuilder();
					foreach (Match match in _regexItem.Matches(report.ExtendedData))
					{
						var item = match.Groups["value"].Value;

						// Items without the type-1 marker, compared case-insensitively, are
						// skipped; the friendly names of the rest are joined with ", ", e.g. names
						// A and B give "A, B".
						if (item.IndexOf(_dataType, StringComparison.OrdinalIgnoreCase) < 0)
							continue;

						foreach (Match matchFriendlyname in _regexFriendlyname.Matches(item))
						{
							if (stringBuilder.Length > 0)
							{
								stringBuilder.Append(@", ");
							}

							stringBuilder.Append(matchFriendlyname.Groups["value"].Value);
						}
					}

					return stringBuilder.ToString();
				}
			}
			else
			{
				// A non-empty archive name on an Exchange sender takes precedence over every later
				// rule in this branch.
				if (report.Sender.IsExchange() && !string.IsNullOrEmpty(report.ArchiveName))
				{
					return report.ArchiveName;
				}

				if (report.Sender == Sender.KeyboardGuard)
				{
					// Only the first <device> element is read; vendor and product, each only if
					// non-empty, get a localized label prefix and are joined with ", ".
					var regexDevice = new Regex(@"<device>.*?</device>");
					var item = regexDevice.Match(report.ExtendedData);

					if (item != null)
					{
						var data = new List<string>();
						var device = Helper.GetPropertyFromXmlString("vendor", item.Value);
						if (!string.IsNullOrEmpty(device))
						{
							data.Add(ResHelper<Res>.Get("Common.tblVendor") + device);
						}

						device = Helper.GetPropertyFromXmlString("product", item.Value);
						if (!string.IsNullOrEmpty(device))
						{
							data.Add(ResHelper<Res>.Get("Common.tblProductName") + device);
						}

						return data.Join(@", ", false);
					}
				}
				else if (report.Sender == Sender.AdaptiveWebFilter)
				{
					// A file name like "Address: example.org; Status: blocked" splits into four
					// groups and this returns "Address: example.org"; the loop returns on the
					// first match, and no match falls through to the empty string.
					var regWeb = new Regex(@"(?<addr>.*):\s(?<webAddr>.*);\s(?<status>.*):\s(?<webStatus>.*)");

					foreach (Match matchWeb in regWeb.Matches(report.FileName))
					{
						return matchWeb.Groups["addr"].Value + @": " + matchWeb.Groups["webAddr"].Value;
					}
				}
				else if (!string.IsNullOrEmpty(report.FileName))
					return FullFileNameToDirectoryConverter.Convert(report.FileName);
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns the path of the first parsed process, or the localized error text when parsing
		/// fails or the process list is null or empty.
		/// </summary>
		private static string GetAntiRansomwareInfoString(ReportItem report)
		{
			if (!Parsers.AntiRansomwareParser.Parse(report, out var extendedData))
			{
				return ResHelper<Res>.Get("Common.Error");
			}

			if (extendedData.Processes != null && extendedData.Processes.Count >= 1)
			{
				return extendedData.Processes[0].Path;
			}

			return ResHelper<Res>.Get("Common.Error");
		}

		/// <summary>
		/// Each non-empty part is inserted into its own localized format string, and the parts are
		/// joined with ", " in module, exploit, process order.
		/// </summary>
		private static string GetExploitInfoString(ReportItem report)
		{
			ParseExploitInfoString(report, out var moduleName, out var exploitName, out var processName);
			var stringCollection = new List<string>();

			if (!string.IsNullOrEmpty(moduleName))
			{
				stringCollection.Add(string.Format(ResHelper<Resources.Res>.Get("ReportsView.ModuleName"), moduleName));
			}

			if (!string.IsNullOrEmpty(exploitName))
			{
				stringCollection.Add(string.Format(ResHelper<Resources.Res>.Get("ReportsView.ExploitName"), exploitName));
			}

			if (!string.IsNullOrEmpty(processName))
			{
				stringCollection.Add(string.Format(ResHelper<Resources.Res>.Get("ReportsView.ProcessName"), processName));
			}

			return stringCollection.Join(@", ", false);
		}

		/// <summary>
		/// Outputs start as null; the module name comes from a non-empty ArchiveName, while exploit
		/// and process names are read from the first &lt;exploitinfo&gt; element in ExtendedData,
		/// or from an empty string when there is none.
		/// </summary>
		public static void ParseExploitInfoString(ReportItem report, out string moduleName, out string exploitName, out string processName)
		{
			moduleName = null;
			exploitName = null;
			processName = null;

			var regex = new Regex(@"<exploitinfo>.*?</exploitinfo>");
			var match = regex.Match(report.ExtendedData);

			if (!string.IsNullOrEmpty(report.ArchiveName))
			{
				moduleName = report.ArchiveName;
			}

			exploitName = Helper.GetPropertyFromXmlString("exploitname", match.Value);
			processName = Helper.GetPropertyFromXmlString("processname", match.Value);
		}

		/// <summary>
		/// Produces "module (process)", e.g. m.dll and p.exe give "m.dll (p.exe)"; a process alone
		/// gives " (p.exe)", and with neither part the result is "unknown". The exploit name is not
		/// used.
		/// </summary>
		public static string GetAuditingExploitProtectionInfo(ReportItem report)
		{
			var stringBuilder = string.Empty;

			ParseExploitInfoString(report, out var moduleName, out var exploitName, out var processName);

			if (!string.IsNullOrWhiteSpace(moduleName))
			{
				stringBuilder += (string.IsNullOrWhiteSpace(stringBuilder) ? string.Empty : ", ") + moduleName;
			}

			if (!string.IsNullOrWhiteSpace(processName))
			{
				stringBuilder += " (" + processName + ")";
			}

			if (string.IsNullOrWhiteSpace(stringBuilder))
			{
				stringBuilder = @"unknown";
			}

			return stringBuilder;
		}
	}
}
