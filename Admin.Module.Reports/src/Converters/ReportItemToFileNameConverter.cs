/*
 * Produces the name-column text for a report entry and also serves as a one-way WPF binding
 * converter. The static Convert chooses by sender. Install entries return the file name,
 * web-extension entries a localized status message with browser and version placeholders filled
 * in, and web-filter entries the status part of the file name. Device-control entries give joined
 * volume labels, traffic monitoring the raw extended data, and other senders a name built from the
 * archive and file names. The IValueConverter overload forwards ReportItem values to it and
 * returns null for anything else, and ConvertBack throws.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Converters
{
	using System;
	using System.Globalization;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Windows.Data;
	using Controls.Converters;
	using Controls.Helpers;
	using Database.Infrastructure;
	using Database.Infrastructure.Report;
	using Res = Controls.Resources.Res;
	using Sender = Server.Infrastructure.Models.TabReport.Sender;
	using State = Server.Infrastructure.Models.TabReport.State;

	public class ReportItemToFileNameConverter : IValueConverter
	{
		private static readonly string _dataDevCtrlType = @"<data type=""" + 1.ToString(CultureInfo.InvariantCulture) + @""">";
		private static readonly Regex _regexBrowserName = new Regex(@"<browser>(?<value>.*)</browser>");
		private static readonly Regex _regexItem = new Regex(@"<item>(?<value>.*?)</item>");
		private static readonly Regex _regexSupportedVersion = new Regex(@"<supportedVersion>(?<value>.*)</supportedVersion>");
		private static readonly Regex _regexVersion = new Regex(@"<version>(?<value>.*)</version>");
		private static readonly Regex _regexVolumelabel = new Regex(@"<volumelabel>(?<value>.*)</volumelabel>");
		/// <summary>
		/// Same four-group split as the directory converter; here the status groups are the ones
		/// used.
		/// </summary>
		private static readonly Regex _regexWeb = new Regex(@"(?<addr>.*):\s(?<webAddr>.*);\s(?<status>.*):\s(?<webStatus>.*)");

		public static string Convert(ReportItem report)
		{
			if (report.Sender == Sender.PPXInstall)
			{
				return report.FileName;
			}

			if (report.Sender == Sender.WebExtensions)
			{
				var stringReturn = HandleWebExtensionReport(report);

				if (!string.IsNullOrEmpty(stringReturn))
				{
					return stringReturn;
				}
			}
			else if (report.Sender == Sender.AdaptiveWebFilter)
			{
				// "Address: example.org; Status: blocked" gives "Status: blocked"; only the first
				// match is used, and no match falls through to the empty string.
				foreach (Match matchWeb in _regexWeb.Matches(report.FileName))
				{
					return matchWeb.Groups["status"].Value + @": " + matchWeb.Groups["webStatus"].Value;
				}
			}
			else if (report.Sender == Sender.DeviceControl)
			{
				if (!string.IsNullOrEmpty(report.ExtendedData))
				{
					var stringBuilder = new StringBuilder();
					foreach (Match match in _regexItem.Matches(report.ExtendedData))
					{
						var item = match.Groups["value"].Value;

						if (item.IndexOf(_dataDevCtrlType, StringComparison.OrdinalIgnoreCase) < 0)
							continue;

						foreach (Match matchVolumelabel in _regexVolumelabel.Matches(item))
						{
							if (stringBuilder.Length > 0)
							{
								stringBuilder.Append(@", ");
							}

							stringBuilder.Append(matchVolumelabel.Groups["value"].Value);
						}
					}

					return stringBuilder.ToString();
				}
			}
			else if (report.Sender == Sender.TrafficMonitoring)
			{
				return report.ExtendedData;
			}
			else
			{
				// When both names exist, entries from senders other than anti-ransomware show the
				// converted archive name followed by the file name in parentheses, and the file
				// name's own outer parentheses are trimmed first so "(a.exe)" does not become
				// "((a.exe))".
				if (!string.IsNullOrEmpty(report.ArchiveName))
				{
					if (!string.IsNullOrEmpty(report.FileName))
					{
						var archiveName = FileNameConverter.Convert(report.ArchiveName);

						if (report.Sender != Sender.AntiRansomware)
						{
							return archiveName + @" (" + report.FileName.Trim(new[] { '(', ')' }) + @")";
						}
					}

					// Anti-ransomware entries and entries without a file name show the converted
					// archive name, except Exchange senders, which take the trimmed text after the
					// last backslash: "a\b.eml" gives "b.eml", and with no backslash LastIndexOf
					// returns -1 so the whole name is kept.
					if (!report.Sender.IsExchange() && report.Sender != Sender.TrafficMonitoring)
					{
						return FileNameConverter.Convert(report.ArchiveName);
					}

					var idx = report.ArchiveName.LastIndexOf('\\');
					return report.ArchiveName.Substring(idx + 1).Trim();
				}

				// With no archive name the converted file name is shown; with neither name the
				// result is empty.
				if (!string.IsNullOrEmpty(report.FileName))
					return FileNameConverter.Convert(report.FileName);
			}

			return string.Empty;
		}

		/// <summary>
		/// Concatenates the value group of every match with no separator; no match gives an empty
		/// string.
		/// </summary>
		private static string GetInfoFromExtendedData(string value, Regex regEx)
		{
			var retString = new StringBuilder();

			foreach (Match matchTmp in regEx.Matches(value))
			{
				retString.Append(matchTmp.Groups["value"].Value);
			}

			return retString.ToString();
		}

		/// <summary>
		/// The first item decides whenever the state is one of the listed cases; for any other
		/// state every item is scanned without a result and the method returns an empty string.
		/// Tags missing from an item replace their placeholders with empty text.
		/// </summary>
		private static string HandleWebExtensionReport(ReportItem report)
		{
			if (string.IsNullOrEmpty(report?.ExtendedData))
			{
				return string.Empty;
			}

			foreach (Match match in _regexItem.Matches(report.ExtendedData))
			{
				var item = match.Groups["value"].Value;
				string browser = GetInfoFromExtendedData(item, _regexBrowserName);
				string version = GetInfoFromExtendedData(item, _regexVersion);
				string supportedVersion = GetInfoFromExtendedData(item, _regexSupportedVersion);

				switch (report.State)
				{
					case State.WebExtensionInstallPending:
						return ResHelper<Res>.Get("Common.WebExtensionInstallPending").Replace(@"%Browser%", browser);

					case State.WebExtensionInstalled:
						return ResHelper<Res>.Get("Common.WebExtensionInstalled").Replace(@"%Browser%", browser);

					case State.WebExtensionInstallFailed:
						return ResHelper<Res>.Get("Common.WebExtensionInstallFailed").Replace(@"%Browser%", browser);

					case State.WebExtensionMissingBrowser:
						return ResHelper<Res>.Get("Common.WebExtensionMissingBrowser").Replace(@"%Browser%", browser).Replace(@"%Version%", version).Replace(@"%SupportedVersion%", supportedVersion);

					case State.WebExtensionUnsupportedBrowser:
						return ResHelper<Res>.Get("Common.WebExtensionUnsupportedBrowser").Replace(@"%Browser%", browser).Replace(@"%Version%", version).Replace(@"%SupportedVersion%", supportedVersion);

					case State.WebExtensionUninstalled:
						return ResHelper<Res>.Get("Common.WebExtensionUninstalled").Replace(@"%Browser%", browser);

					case State.WebExtensionUninstallFailed:
						return ResHelper<Res>.Get("Common.WebExtensionUninstallFailed").Replace(@"%Browser%", browser);
				}
			}

			return string.Empty;
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (value is ReportItem)
			{
				return Convert(value as ReportItem);
			}

			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
