/*
 * Builds a paged Telerik RadDocument that lists client settings for printing: one block of text
 * paragraphs per client item, holding only the groups that the print dialog's view model has
 * switched on. CreateDocument builds the document on its first call and stores it in _doc. Later
 * calls return that same instance and ignore the PageInfo they pass, and the Document property
 * exposes it, staying null until CreateDocument has run. Each client opens with its machine-name
 * paragraph and may be followed by engine and program versions, tray icon, account, reboot, client
 * functions, excludes, guard, email and network groups, in that fixed order.
 * GetExcludePrintingString turns a packed exclude string into labelled groups for both exclude
 * lists.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Telerik.Windows.Documents.Model;
using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Controls.Printing;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.Resources;
using Dalnolio.AntiVirus.Business.Admin.Module.Clients.ViewModels;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Clients.Printing
{
  /// <summary>
  /// Supplies the client-settings printout through IDocumentCreator. The items and the dialog model
  /// are fixed at construction, so the document reflects their state at the moment CreateDocument
  /// first runs.
  /// </summary>
  public class ClientsPaginator : IDocumentCreator
  {
    /// <summary>
    /// Cached result of the first CreateDocument call. Nothing resets it, so changes made to the
    /// items or to the dialog flags after that call do not reach the document.
    /// </summary>
    private RadDocument _doc;

    /// <summary>
    /// Print dialog model whose Print* flags decide which paragraph groups are written for every
    /// client. The same flags apply to all items.
    /// </summary>
    private readonly PrintClientsDialogViewModel _dlgModel;
    private readonly IList<PaginatorClientSettingsDataItem> _items;

    /// <summary>
    /// A null item list is replaced by an empty one, so CreateDocument then yields a document with
    /// a single empty section rather than failing in the loop.
    /// </summary>
    public ClientsPaginator(IList<PaginatorClientSettingsDataItem> items, PrintClientsDialogViewModel dlgModel)
    {
      _dlgModel = dlgModel;
      _items = items ?? new List<PaginatorClientSettingsDataItem>();
    }

    /// <summary>
    /// Page size and margins are taken from pageInfo only when the document is first built. Every
    /// client is then appended to one section, paragraph by paragraph, driven by the dialog flags.
    /// </summary>
    public RadDocument CreateDocument(PageInfo pageInfo)
    {
      if (_doc == null)
      {
        // Zero spacing before and after paragraphs keeps the one-setting-per-line output compact.
        // Paged layout with the given media size and margins lets the document split itself into
        // pages, since no explicit page breaks are added.
        _doc = new RadDocument
                 {
                   LayoutMode = DocumentLayoutMode.Paged,
                   ParagraphDefaultSpacingAfter = 0,
                   ParagraphDefaultSpacingBefore = 0,
                   SectionDefaultPageMargin =
                     new Telerik.Windows.Documents.Layout.Padding(pageInfo.MarginLeft, pageInfo.MarginTop,
                                                                  pageInfo.MarginRight, pageInfo.MarginBottom),
                   SectionDefaultPageSize = new Size(pageInfo.MediaWidth, pageInfo.MediaHeight)
                 };

        // A single section holds every client, so all clients flow one after another across pages.
        var section = new Section();
        _doc.Sections.Add(section);

        foreach (var item in _items)
        {

          // The client heading is the only paragraph that passes true as the second argument;
          // every other paragraph in the document passes false.
          section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsPaginator.Client") + " " + item.MachineName, true));

          // Both engine lines use the same AutoUpdateVirusDB flag. Automatic is printed only when
          // AutoUpdate exists and the flag has the value true; a null AutoUpdate, a null flag or
          // false all print manual. An empty or null version prints the shared Unknown text.
          if (_dlgModel.PrintVirusDatabase)
          {
            section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsPaginator.EngineA") + " " + 
              (string.IsNullOrEmpty(item.Engine1Version) ? ResHelper<Admin.Controls.Resources.Res>.Get("Common.Unknown") : item.Engine1Version) + ", " +
              ResHelper<Res>.Get("ClientsPaginator.Update") + " " +
                 ((item.AutoUpdate != null) && (item.AutoUpdate.AutoUpdateVirusDB.HasValue) && item.AutoUpdate.AutoUpdateVirusDB.Value ? ResHelper<Res>.Get("ClientsPaginator.automatic") 
                    : ResHelper<Res>.Get("ClientsPaginator.manual")), false));

            // Same rule as the engine A line, but with Engine2Version. For example, an empty
            // Engine2Version with AutoUpdateVirusDB true prints the Unknown text followed by the
            // automatic wording.
            section.Blocks.Add(PrintHelper.CreateTextParagraph(ResHelper<Res>.Get("ClientsPaginator.EngineB") + " " +
              (string.IsNullOrEmpty(item.Engine2Version) ? ResHelper<Admin.Controls.Resources.Res>.Get("Common.Unknown") : item.Engine2Version) + ", " +
              ResHelper<Res>.Get("ClientsPaginator.Update") + " " +
                 ((item.AutoUpdate != null) && (item.AutoUpdate.AutoUpdateVirusDB.HasValue) && item.AutoUpdate.AutoUpdateVirusDB.Value ? ResHelper<Res>.Get("ClientsPaginator.automatic")
                    : ResHelper<Res>.Get("ClientsPaginator.manual")), false));
          }

          // Unlike the engine lines, a missing AutoUpdate prints Unknown for the update mode here
          // rather than manual.
          if (_dlgModel.PrintClient)
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.ClientVersion") + " " +
              (string.IsNullOrEmpty(item.ProgramVersion) ? ResHelper<Admin.Controls.Resources.Res>.Get("Common.Unknown") : item.ProgramVersion) + ", " +
              ResHelper<Res>.Get("ClientsPaginator.Update") + " ";
            // With no AutoUpdate object, the update mode cannot be read, so the Unknown text ends
            // the line.
            if (item.AutoUpdate == null)
            {
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Admin.Controls.Resources.Res>.Get("Common.Unknown"), false));
            }
            else
            {
              // AutoUpdateProgram is compared with true, so a null value prints manual just as
              // false does.
              if (item.AutoUpdate != null)
                section.Blocks.Add(PrintHelper.CreateTextParagraph(line +
                                                                   (item.AutoUpdate.AutoUpdateProgram == true
                                                                      ? ResHelper<Res>.Get("ClientsPaginator.automatic")
                                                                      : ResHelper<Res>.Get("ClientsPaginator.manual")), false));
            }
          }

          if (_dlgModel.PrintSymbol)
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.SymbolTaskbar") + " ";
            // This switch has no default, so a TrayIconMode outside the three listed values adds
            // no paragraph at all for this client.
            switch (item.TrayIconMode)
            {
              case TrayIconModeType.Ever:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ClientParamTrayIconModeType_Ever"), false));
                break;
              case TrayIconModeType.Never:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ClientParamTrayIconModeType_Never"), false));
                break;
              case TrayIconModeType.OnlyFirstLogin:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ClientParamTrayIconModeType_OnlyFirstLogin"), false));
                break;
            }

          }

          if (_dlgModel.PrintUserAccount)
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.UserAccount") + " ;";
            // A missing Account object and an empty Username both fall back to the system-account
            // wording.
            if ((item.Account == null) || (string.IsNullOrEmpty(item.Account.Username))) line += ResHelper<Res>.Get("ClientsPaginator.SystemAccount");
            else line += item.Account.Username;
            section.Blocks.Add(PrintHelper.CreateTextParagraph(line, false));
          }

          if (_dlgModel.PrintReboot)
          {
            // Reboot information lives on AutoUpdate, so without it this group writes nothing, not
            // even the label.
            if (item.AutoUpdate != null)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.Reboot") + " ";
              // A null RebootMode and any value not matched below both print the label with no
              // value.
              if (item.AutoUpdate.RebootMode == null) section.Blocks.Add(PrintHelper.CreateTextParagraph(line, false));
              else switch (item.AutoUpdate.RebootMode)
                {
                  case RebootModeType.DisplayMessageWindow:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ClientParamRebootModeType_Window"), false));
                    break;
                  case RebootModeType.Force:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ClientParamRebootModeType_Force"), false));
                    break;
                  case RebootModeType.Report:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ClientParamRebootModeType_Report"), false));
                    break;
                  default:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line, false));
                    break;
                }
            }
          }

          if (_dlgModel.PrintClientFunctions)
          {

            // The whole functions line is written only when GuardParam or AutoUpdate exists.
            // AllowQuarantine and AllowScanjob are read from the item itself, but they are only
            // reached inside this check.
            if ((item.GuardParam != null) || (item.AutoUpdate != null))
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.ClientFunctions") + " ";
              var list = new List<string>();
              if (item.GuardParam != null)
              {
                // A single change-options entry stands for any of the three user-may-change flags
                // being true, so two or three true flags still add it once.
                if ((item.GuardParam.UserMayChangeGuard == true) ||
                    (item.GuardParam.UserMayChangeEMail == true) ||
                    (item.GuardParam.UserMayChangeWeb == true))
                  list.Add(ResHelper<Res>.Get("ClientsPaginator.ChangeOptions"));
              }
              if (item.AllowQuarantine == true)
                list.Add(ResHelper<Res>.Get("ClientsPaginator.Quarantine"));
              if (item.AllowScanjob == true)
                list.Add(ResHelper<Res>.Get("ClientsPaginator.ScanJob"));
              if (item.AutoUpdate != null)
              {
                if (item.AutoUpdate.AllowClientIUpdate == true)
                  list.Add(ResHelper<Res>.Get("ClientsPaginator.SigUpdate"));
              }
              // The collected entries are passed to the Join helper with a comma separator, in the
              // fixed order change options, quarantine, scan job, signature update.
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + list.Join(",", false), false));
            }
          }

          if (_dlgModel.PrintExcludes)
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.ExcludeFolders") + " ";
            // The on-demand exclude list is printed here; the guard's own exclude list uses
            // MonitorExclude further down. Both go through the same formatter.
            section.Blocks.Add(PrintHelper.CreateTextParagraph(line + GetExcludePrintingString(item.OnDemandExclude), false));
          }


          if (_dlgModel.PrintGuard)
          {
            // Every guard sub-option is nested inside this null check, so with no GuardParam none
            // of them prints, whatever their flags say.
            if (item.GuardParam != null)
            {
              section.Blocks.Add(
                PrintHelper.CreateTextParagraph(
                  ResHelper<Res>.Get("ClientsPaginator.Guard") + " " +
                  (item.GuardParam.Enabled == true
                     ? ResHelper<Res>.Get("ClientsPaginator.On")
                     : ResHelper<Res>.Get("ClientsPaginator.Off")), false));

              if (_dlgModel.PrintGuardEngines)
              {
                var line = ResHelper<Res>.Get("ClientsPaginator.ScanOptions") + " ";
                // Only Min, Max, Optimized and the combined Optimized|Max value are handled.
                // Optimized alone and Optimized|Max print the same both-engines text, and any
                // other value writes no paragraph because the switch has no default.
                switch (item.GuardParam.Engines)
                {
                  case GuardParamEngineType.Min:
                    {
                      section.Blocks.Add(
                        PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ScanParamEngines_A"), false));
                    }
                        break;
                  case GuardParamEngineType.Max:
                      section.Blocks.Add(
                        PrintHelper.CreateTextParagraph(line + ResHelper<Admin.Controls.Resources.Res>.Get("Common.cmbxItemEngineB"), false));
                    break;
                  case GuardParamEngineType.Optimized:
                  case GuardParamEngineType.Optimized | GuardParamEngineType.Max:
                    {
                      section.Blocks.Add(
                        PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("Common.ScanParamEngines_BothOptimized"), false));
                    }
                    break;
                }
              }

              if (_dlgModel.PrintGuardSettings)
              {
                // Each of the five settings below becomes its own paragraph that repeats this
                // label, and each reads On only when its flag is true, with null printing Off.
                var line = ResHelper<Res>.Get("ClientsPaginator.Settings") + " ";
                section.Blocks.Add(
                 PrintHelper.CreateTextParagraph(line + 
                 ResHelper<Res>.Get("ClientsPaginator.Heuristic") + " " +
                  (item.GuardParam.UseHeuristic == true
                     ? ResHelper<Res>.Get("ClientsPaginator.On")
                     : ResHelper<Res>.Get("ClientsPaginator.Off"))+ ", ", false));

                section.Blocks.Add(
                 PrintHelper.CreateTextParagraph(line +
                 ResHelper<Res>.Get("ClientsPaginator.ScanNetworkAccess") + " " +
                  (item.GuardParam.ScanNetworkAccess == true
                     ? ResHelper<Res>.Get("ClientsPaginator.On")
                     : ResHelper<Res>.Get("ClientsPaginator.Off"))+ ", ", false));


                section.Blocks.Add(
                 PrintHelper.CreateTextParagraph(line +
                 ResHelper<Res>.Get("ClientsPaginator.ScanArchives") + " " +
                  (item.GuardParam.ScanArchives == true
                     ? ResHelper<Res>.Get("ClientsPaginator.On")
                     : ResHelper<Res>.Get("ClientsPaginator.Off"))+ ", ", false));


                section.Blocks.Add(
                 PrintHelper.CreateTextParagraph(line +
                 ResHelper<Res>.Get("ClientsPaginator.ScanEmailArchives") + " " +
                  (item.GuardParam.ScanEmailArchives == true
                     ? ResHelper<Res>.Get("ClientsPaginator.On")
                     : ResHelper<Res>.Get("ClientsPaginator.Off"))+ ", ", false));


                // The system-scan wording is driven by ScanMbrOnStartUp.
                section.Blocks.Add(
                 PrintHelper.CreateTextParagraph(line +
                 ResHelper<Res>.Get("ClientsPaginator.ScanSystem") + " " +
                  (item.GuardParam.ScanMbrOnStartUp == true
                     ? ResHelper<Res>.Get("ClientsPaginator.On")
                     : ResHelper<Res>.Get("ClientsPaginator.Off")) + ", ", false));

              }


              if (_dlgModel.PrintGuardAction)
              {
                var line = ResHelper<Res>.Get("ClientsPaginator.Action") + " ";
                // Any action value not listed, including the default of the enum, prints the label
                // with no value.
                switch (item.GuardParam.ActionOnVirus)
                {
                  case GuardParamActionType.Block:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionArchiveType_Block"), false));
                    break;
                  case GuardParamActionType.CureBlockFileAccessOnFail:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionType_CureBlockFileAccessOnFail"), false));
                    break;
                  case GuardParamActionType.CureDeleteOnFail:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionType_CureDeleteOnFail"), false));
                    break;
                  case GuardParamActionType.CureQuarOnFail:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionType_CureQuarOnFail"), false));
                    break;
                  case GuardParamActionType.Delete:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionType_Delete"), false));
                    break;
                  case GuardParamActionType.Quarantine:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionType_Quar"), false));
                    break;
                  default:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line, false));
                    break;
                }
              }

              if (_dlgModel.PrintGuardActionArchive)
              {
                var line = ResHelper<Res>.Get("ClientsPaginator.GuardActionArchive") + " ";
                // Archive actions use their own enum. Unmatched values print only the label.
                switch (item.GuardParam.ActionOnInfectedArchive)
                {
                  case GuardParamActionArchiveType.BlockFileAccess:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionArchiveType_Block"), false));
                    break;
                  case GuardParamActionArchiveType.Delete:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionArchiveType_Del"), false));
                    break;
                  case GuardParamActionArchiveType.Quarantine:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.GuardParamActionArchiveType_Quar"), false));
                    break;

                  default:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line , false));
                    break;
                }
              }

              if (_dlgModel.PrintGuardExcludes)
              {
                var line = ResHelper<Res>.Get("ClientsPaginator.Excludes") + " ";
                // MonitorExclude has the same packed format as OnDemandExclude.
                section.Blocks.Add(PrintHelper.CreateTextParagraph(line + GetExcludePrintingString(item.MonitorExclude), false));
              }

              if (_dlgModel.PrintGuardObjects)
              {
                var line = ResHelper<Res>.Get("ClientsPaginator.Objects") + " ";
                // Only ReadWrite (all files) and Programms have text; any other scan mode prints
                // the label alone.
                switch (item.GuardParam.ScanMode)
                {
                  case GuardParamScanMode.ReadWrite:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ScanParamFileType_All"), false));
                    break;
                  case GuardParamScanMode.Programms:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ScanParamFileType_Program"), false));
                    break;
                  default:
                    section.Blocks.Add(PrintHelper.CreateTextParagraph(line, false));
                    break;
                }
              }


            }

          }

          // The email groups below sit outside the guard block and depend only on their flags and
          // on MailOptions being present. A missing MailOptions silently skips them.
          if (_dlgModel.PrintEmail && (item.MailOptions != null))
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.EmailGuard") + " ";
            var list = new List<string>();
            // The Outlook entry is added first, so it leads the joined list ahead of any protocol
            // names.
            if (item.MailOptions.EnableOutlookPlugin == true)
              list.Add(ResHelper<Res>.Get("ClientsPaginator.Outlook"));
            if (!string.IsNullOrEmpty(item.MailProtocol))
            {
              // MailProtocol is read as three '|'-separated fields, in the order POP3, IMAP, SMTP.
              // A field whose first character is '0' adds that protocol. For example "0|1|0" lists
              // POP3 and SMTP. Any other field count adds no protocol at all.
              var fields = item.MailProtocol.Split('|');
              if ((fields.Length == 3) && (fields[0].First() == '0'))
                list.Add("POP3");
              if ((fields.Length == 3) && (fields[1].First() == '0'))
                list.Add("IMAP");
              if ((fields.Length == 3) && (fields[2].First() == '0'))
                list.Add("SMTP");
            }
            section.Blocks.Add(PrintHelper.CreateTextParagraph(line + list.Join(",", false), false));
          }

          if (_dlgModel.PrintEmailSettings && (item.MailOptions != null))
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.EmailScan") + " ";
            // Received and outgoing scanning go into two separate paragraphs, and only the first
            // carries the email-scan label.
            section.Blocks.Add(PrintHelper.CreateTextParagraph(line + 
              ResHelper<Res>.Get("ClientsPaginator.ScanReceived") + " " +
                (item.MailOptions.ScanReceived == true
                    ? ResHelper<Res>.Get("ClientsPaginator.On")
                    : ResHelper<Res>.Get("ClientsPaginator.Off")), false));

            section.Blocks.Add(PrintHelper.CreateTextParagraph(
              ResHelper<Res>.Get("ClientsPaginator.ScanOutgoing") + " " +
                  (item.MailOptions.ScanOutgoing == true
                      ? ResHelper<Res>.Get("ClientsPaginator.On")
                      : ResHelper<Res>.Get("ClientsPaginator.Off")), false));
          }
          // Scan options are printed only when the email settings flag is also on, so switching
          // that flag off hides this group as well.
          if (_dlgModel.PrintEmailSettingsScanOptions && _dlgModel.PrintEmailSettings && (item.MailOptions != null))
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.ScanOptions") + " ";
            // VDF1 maps to the engine A text, VDF2 to engine B, and Both and BothOptimized share
            // the both-engines text. Other values print the label alone.
            switch (item.MailOptions.MailEngine)
            {
              case ClientParamEMailOptionsEnginesType.VDF1:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + ResHelper<Admin.Controls.Resources.Res>.Get("Common.cmbxItemEngineA"), false));
                break;
              case ClientParamEMailOptionsEnginesType.VDF2:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + ResHelper<Admin.Controls.Resources.Res>.Get("Common.cmbxItemEngineB"), false));
                break;
              case ClientParamEMailOptionsEnginesType.Both:
              case ClientParamEMailOptionsEnginesType.BothOptimized:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ScanParamEngines_BothOptimized"), false));
                break;
              default:
                section.Blocks.Add(PrintHelper.CreateTextParagraph(line, false));
                break;
            }
          }
          // Also needs PrintEmailSettings, like the scan options group above.
          if (_dlgModel.PrintEmailSettingsAction && _dlgModel.PrintEmailSettings && (item.MailOptions != null))
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.Action") + " ";
            switch (item.MailOptions.MailAction)
            {
              // For Cure the wording depends on DeleteIfCureFails. True picks the
              // cure-then-delete text; false or null picks the cure-then-report text.
              case ClientParamEMailOptionsActionType.Cure:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + (item.MailOptions.DeleteIfCureFails == true
                                                                ? ResHelper<Res>.Get("ClientsPaginator.ClientParamEMailOptionsActionType_CureDeleteOnFail")
                                                                : ResHelper<Res>.Get("ClientsPaginator.ClientParamEMailOptionsActionType_CureProtoOnFail")), false));
                break;
              case ClientParamEMailOptionsActionType.MessageDelete:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ClientParamEMailOptionsActionType_Delete"), false));
                break;
              case ClientParamEMailOptionsActionType.MessageOnly:
                section.Blocks.Add(
                  PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ClientParamEMailOptionsActionType_Proto"), false));
                break;
              default:
                section.Blocks.Add(PrintHelper.CreateTextParagraph(line, false));
                break;
            }
          }
          // Outgoing and infected-incoming report flags are combined into one paragraph separated
          // by ", ". Each reads On only when it is true.
          if (_dlgModel.PrintEmailSettingsReports && _dlgModel.PrintEmailSettings && (item.MailOptions != null))
          {
            var line = ResHelper<Res>.Get("ClientsPaginator.Reports") + " ";
            line += ResHelper<Res>.Get("ClientsPaginator.ReportOutgoingMails") + " " +
              (item.MailOptions.AddReportOutgoing == true
                  ? ResHelper<Res>.Get("ClientsPaginator.On")
                  : ResHelper<Res>.Get("ClientsPaginator.Off"));
            line += ", ";
            section.Blocks.Add(PrintHelper.CreateTextParagraph(line + ResHelper<Res>.Get("ClientsPaginator.ReportIncomingInfectedMails") + " " +
                (item.MailOptions.AddReportInfected == true
                    ? ResHelper<Res>.Get("ClientsPaginator.On")
                    : ResHelper<Res>.Get("ClientsPaginator.Off")), false));
          }
          // This and the check below are exclusive, so each client ends with exactly one
          // single-space spacer paragraph. It comes here when network information is off, or after
          // the network lines when it is on.
          if (!_dlgModel.PrintNetInfos)
          {
            section.Blocks.Add(PrintHelper.CreateTextParagraph(" ", false));
          }
          if (_dlgModel.PrintNetInfos)
          {
            // Each network field is printed only under both PrintNetInfos and its own flag. A null
            // or empty value leaves the label with nothing after it.
            if (_dlgModel.PrintDomain)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.Domain") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.Domain) ? string.Empty : item.Domain), false));
            }
            if (_dlgModel.PrintNetworkInterfaceName)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.NetworkInterfaceName") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.NetworkInterfaceName) ? string.Empty : item.NetworkInterfaceName), false));
            }
            if (_dlgModel.PrintMacAddress)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.MacAddress") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.MacAddress) ? string.Empty : item.MacAddress), false));
            }
            if (_dlgModel.PrintIPv4)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.IPv4") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.IPv4) ? string.Empty : item.IPv4), false));
            }
            if (_dlgModel.PrintIPv6)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.IPv6") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.IPv6) ? string.Empty : item.IPv6), false));
            }
            if (_dlgModel.PrintSubnetMask)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.SubnetMask") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.SubnetMask) ? string.Empty : item.SubnetMask), false));
            }
            if (_dlgModel.PrintGateway)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.Gateway") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.Gateway) ? string.Empty : item.Gateway), false));
            }
            if (_dlgModel.PrintDns)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.Dns") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.Dns) ? string.Empty : item.Dns), false));
            }
            if (_dlgModel.PrintDhcpServer)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.DhcpServer") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.DhcpServer) ? string.Empty : item.DhcpServer), false));
            }
            if (_dlgModel.PrintPrimaryWins)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.PrimaryWins") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.PrimaryWins) ? string.Empty : item.PrimaryWins), false));
            }
            if (_dlgModel.PrintSecondaryWins)
            {
              var line = ResHelper<Res>.Get("ClientsPaginator.SecondaryWins") + " ";
              section.Blocks.Add(PrintHelper.CreateTextParagraph(line + (string.IsNullOrEmpty(item.SecondaryWins) ? string.Empty : item.SecondaryWins), false));
            }
            // Spacer that separates this client from the next when network information was
            // printed.
            section.Blocks.Add(PrintHelper.CreateTextParagraph(" ", false));
          }

        }
      }


      // Returns the cached document, including on repeat calls where the build above was skipped.
      return _doc;
    }

    /// <summary>
    /// Formats a packed exclude string into labelled groups. Entries are split on '|', and each
    /// entry is split on '&gt;', with empty pieces dropped at both levels. Three pieces give a type
    /// key from the second piece and a value from the third, and the first piece is ignored. One
    /// piece is taken as a folder under key "P". Any other count is dropped. For example,
    /// "x&gt;E&gt;tmp" yields key E with value tmp, while "a&gt;&gt;b" splits into two pieces and
    /// is discarded.
    /// </summary>
    private string GetExcludePrintingString(string excludes)
    {
      var sb = new StringBuilder();
      var list = new List<KeyValuePair<string, string>>();
      // Null or empty input leaves the list empty, so every group below is skipped and an empty
      // string is returned.
      if (!string.IsNullOrEmpty(excludes))
      {
        var items = excludes.Split(new[] { "|" }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
        foreach (var item in items)
        {
          var fields = item.Split(new[] { ">" }, System.StringSplitOptions.RemoveEmptyEntries);
          if (fields.Length == 3)
            list.Add(new KeyValuePair<string, string>(fields[1], fields[2]));
          else if (fields.Length == 1)
            list.Add(new KeyValuePair<string, string>("P", fields[0]));
        }
      }

      // Groups are written in the fixed order P, E, D, F, Z, whatever order the entries had. Keys
      // outside these five are never printed.
      if (list.Any(i => i.Key == "P"))
      {
        sb.Append(ResHelper<Res>.Get("ClientsPaginator.lblFolder"));
        sb.Append(" (");
        // All values with the same key are gathered into one parenthesised group through the Join
        // helper with ';'. Each group except the last is followed by a space, which keeps
        // consecutive groups apart.
        sb.Append(list.Where(i => i.Key == "P").Select(i => i.Value).Join(";", false));
        sb.Append(") ");
      }

      if (list.Any(i => i.Key == "E"))
      {
        sb.Append(ResHelper<Res>.Get("ClientsPaginator.lblExtension"));
        sb.Append(" (");
        sb.Append(list.Where(i => i.Key == "E").Select(i => i.Value).Join(";", false));
        sb.Append(") ");
      }

      if (list.Any(i => i.Key == "D"))
      {
        sb.Append(ResHelper<Res>.Get("ClientsPaginator.lblDrive"));
        sb.Append(" (");
        sb.Append(list.Where(i => i.Key == "D").Select(i => i.Value).Join(";", false));
        sb.Append(") ");
      }

      if (list.Any(i => i.Key == "F"))
      {
        sb.Append(ResHelper<Res>.Get("ClientsPaginator.lblFile"));
        sb.Append(" (");
        sb.Append(list.Where(i => i.Key == "F").Select(i => i.Value).Join(";", false));
        sb.Append(") ");
      }

      // The process group is the last one written, so its closing parenthesis has no trailing
      // space.
      if (list.Any(i => i.Key == "Z"))
      {
        sb.Append(ResHelper<Res>.Get("ClientsPaginator.lblProcess"));
        sb.Append(" (");
        sb.Append(list.Where(i => i.Key == "Z").Select(i => i.Value).Join(";", false));
        sb.Append(")");
      }

      return sb.ToString();
    }

    /// <summary>
    /// Returns null until CreateDocument has built the document once.
    /// </summary>
    public Telerik.Windows.Documents.Model.RadDocument Document
    {
      get { return _doc; }
    }
  }
}
