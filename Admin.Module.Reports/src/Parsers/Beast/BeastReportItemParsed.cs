/*
 * Decodes a report item's extended data once, in the constructor, and also keeps the item's State.
 * ToDetailsText writes the threat line, then the process, file and registry sections, each
 * preceded by a blank line. A further-information block follows, whose heading is written once,
 * just before its first entry. List sections are joined through each element's ToString. Null
 * extended data yields the malformed-action text.
 */
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using System;
using System.Linq;
using System.Text;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.Parsers.Beast
{
	public class BeastReportItemParsed : IParserItemBase
	{
		public State State { get; set; }

		public BeastReportExtendedData ExtendedData { get; set; }

		/// <summary>
		/// Parsing runs immediately, so Base64 or JSON errors from BeastExtensionDataParser surface
		/// from this constructor.
		/// </summary>
		public BeastReportItemParsed(ReportItem reportItem)
		{
			State = reportItem.State;
			ExtendedData = ParseBeastReportExtendedData(reportItem.ExtendedData);
		}

		private BeastReportExtendedData ParseBeastReportExtendedData(string jsonData)
		{
			return BeastExtensionDataParser.Parse(jsonData);
		}

		public string ToDetailsText()
		{
			string malformedText = ResHelper<Res>.Get("BeastReportDetailsDialog.ActionMalformed");
			if (ExtendedData == null)
			{
				return malformedText;
			}
			StringBuilder stringBuilder = new StringBuilder();
			if (!string.IsNullOrWhiteSpace(ExtendedData.Threat))
			{
				stringBuilder.AppendLine(ResHelper<Res>.Get("BeastReportDetailsDialog.AdminNotifyThreat") + ": " + ExtendedData.Threat);
			}
			// Data and its lists may be null; each section is written only for a non-empty list.
			if (ExtendedData.Data?.Processes != null && ExtendedData.Data.Processes.Count > 0)
			{
				stringBuilder.AppendLine();
				// Logonly picks the heading for processes that would have been killed rather than
				// processes that were killed.
				if (ExtendedData.Logonly)
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("BeastReportDetailsDialog.ProcessesShouldBeKilled"));
				}
				else
				{
					stringBuilder.AppendLine(ResHelper<Res>.Get("BeastReportDetailsDialog.KilledProcesses"));
				}
				// Join uses each Process's ToString, which gives the path followed by a localized
				// ID label and the pid.
				stringBuilder.AppendLine(string.Join(Environment.NewLine, ExtendedData.Data.Processes));
			}
			if (ExtendedData.Data?.Files != null && ExtendedData.Data.Files.Count > 0)
			{
				stringBuilder.AppendLine();
				stringBuilder.AppendLine(ResHelper<Res>.Get("BeastReportDetailsDialog.BeastFiles") + ":");
				stringBuilder.AppendLine(string.Join(Environment.NewLine, ExtendedData.Data.Files));
			}
			if (ExtendedData.Data?.Registry != null && ExtendedData.Data.Registry.Count > 0)
			{
				stringBuilder.AppendLine();
				// Unlike the files heading, this heading gets no colon appended.
				stringBuilder.AppendLine(ResHelper<Res>.Get("BeastReportDetailsDialog.BeastRegistries"));
				stringBuilder.AppendLine(string.Join(Environment.NewLine, ExtendedData.Data.Registry));
			}
			stringBuilder.AppendLine();
			if (ExtendedData.Data != null)
			{
				string heading = ResHelper<Res>.Get("BeastReportDetailsDialog.FurtherInformation") + ":";
				// Tracks whether the shared heading is already written, so it appears once, before
				// the first of signature, additional text or whitelist flag.
				bool headingWritten = false;
				if (!string.IsNullOrWhiteSpace(ExtendedData.Data.Reportstring))
				{
					stringBuilder.AppendLine(heading);
					headingWritten = true;
					stringBuilder.AppendLine(ResHelper<Res>.Get("BeastReportDetailsDialog.columnSignature") + ": " + ExtendedData.Data.Reportstring);
				}
				if (!string.IsNullOrWhiteSpace(ExtendedData.Data.Additional))
				{
					if (!headingWritten)
					{
						stringBuilder.AppendLine(heading);
						headingWritten = true;
					}
					stringBuilder.AppendLine(ExtendedData.Data.Additional);
				}
				if (ExtendedData.Data.CanAutoWhitelist)
				{
					if (!headingWritten)
					{
						stringBuilder.AppendLine(heading);
						headingWritten = true;
					}
					// Written only when the flag is true, so this line always reads
					// "CanAutoWhitelist: True".
					stringBuilder.AppendLine($"CanAutoWhitelist: {ExtendedData.Data.CanAutoWhitelist}");
				}
			}
			if (stringBuilder.Length < 1)
			{
				return malformedText;
			}
			return stringBuilder.ToString();
		}
	}
}
