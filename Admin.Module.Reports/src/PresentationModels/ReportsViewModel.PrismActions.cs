/*
 * Runs server-side actions on the reports selected in the grid. Each public method turns every
 * entry in SelectedItems into an IDsItemParam of report ID and antivirus type, then sends the
 * request through ServerInvoker's begin/end pair. Every method except CureVirus first checks that
 * SelectedItem is not in quarantine, and does nothing when it is. On success these methods close
 * Navigator if one is attached and show a notification. Only when HasLicense(ActionsType.Normal)
 * holds do they then send a second request that writes an audit entry describing the selected
 * items to the server log. On failure they pass the error and Navigator to ShowError, so the
 * navigator stays open.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Module.Reports.PresentationModels {
    using System;
    using System.ComponentModel.Composition;
    using System.Linq;
    using Dalnolio.AntiVirus.Business.Admin.Base.Enums;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Controls.Menu;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Infrastructure;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.PresentationModels;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
    using Dalnolio.AntiVirus.Business.Admin.Infrastructure.UiComposition;
    using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Module.Reports.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Module.Reports.Views;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Controls.Filter;
    using Dalnolio.AntiVirus.Business.Admin.Controls.ViewModels;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
    using Microsoft.Practices.Prism.Commands;
    using Microsoft.Practices.Prism.Events;
    using Telerik.Windows.Controls.ScheduleView;
    using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;

    /// <summary>
    /// Defines the <see cref="ReportsViewModel" />.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.NonShared)]
    [Export(typeof(IReportsViewModel))]
    public partial class ReportsViewModel : PagingGridViewModel<ReportItemViewModel>, IReportsViewModel, IAttachable {
        #region Public Methods

        /// <summary>
        /// Add to exploit whitelist
        /// </summary>
        public void AddToExploitWhitelist() {
            // Only the current SelectedItem is checked, while the request below carries every
            // entry in SelectedItems. When that one item is in quarantine, the method returns
            // without contacting the server or showing anything.
            if (!this.SelectedItem.InQuarantine) {
                // The request pairs each selected ReportID with its AntiVirusType and adds HostID
                // and the session token. The first callback runs on success and the second on
                // failure.
                this.ServerInvoker.BeginInvoke(x => x.BeginAddToExploitWhitelist, x => x.EndAddToExploitWhitelist,
                new IDsParam(this.HostID, this.SelectedItems.Select(i => new IDsItemParam(i.ReportID, i.AntiVirusType)).ToList(), UserSession.CurrentToken),

                    async a => {
                        // Navigator may be null, so the close is skipped when no navigator is
                        // attached; the notification below still appears.
                        if (this.Navigator != null) {
                            this.Navigator.Close();
                        }
                        this.UiVisualizerService.ShowNotification(Strings.SuccessML,
                            Strings.ReportAddToExploitWhitelistSuccesfullyCreated);
                        // The user sees the success notification whether or not the license check
                        // passes; only the audit entry depends on it.
                        if (!this.HasLicense(ActionsType.Normal)) {
                            return;
                        }
                        // Each selected item is labelled by whether its Path starts with "http" in
                        // any letter case. With two items, one web address and one local file, the
                        // text becomes "Url - …, Path - …", joined with ", " and placed into
                        // Strings.ReportMLI. This audit call passes no callbacks, so its outcome
                        // is never shown to the user.
                        this.ServerInvoker.BeginInvoke(x => x.BeginPutAuditingIntoServerLog, x => x.EndPutAuditingIntoServerLog,
                            new AuditingData(
                                UserSession.CurrentToken, this.HostID, UserSession.CurrentUserSession, LogLevelType.Info,
                                EventIDType.AddToExploitWhitelist, Strings.AdminServerUser, EventResultType.Success, string.Format(
                                    Strings.ReportMLI, String.Join(", ",
                                        this.SelectedItems.Select(x => x.Path.StartsWith("http", StringComparison.InvariantCultureIgnoreCase) ? string.Format("Url - {0}", x.Path) : string.Format("Path - {0}", x.Path)))))
                            );
                    },
                    r => {
                        // Errors go to ShowError together with Navigator, which may be null at
                        // this point because no null check precedes this call.
                        this.UiVisualizerService.ShowError(r, this.Navigator);
                    }, false);
            }
        }
        /// <summary>
        /// Puts the selected items on the anti-spam black or white list, passing add through
        /// unchanged as AddToLevel2. Unlike the IDsParam requests, this parameter object carries
        /// the token but no HostID.
        /// </summary>
        public void AddToAntiSpamBlackWhitelist(AddToPresetLevel2Enum add)
        {
            if (!this.SelectedItem.InQuarantine)
            {
                this.ServerInvoker.BeginInvoke(
                    x => x.BeginAddToAntiSpamBlackWhitelist, x => x.EndAddToAntiSpamBlackWhitelist,
                    new AddToAntiSpamBlackWhitelistParam { Token = UserSession.CurrentToken, Items = this.SelectedItems.Select(i => new IDsItemParam(i.ReportID, i.AntiVirusType)).ToList(), AddToLevel2 = add }
                    , a =>
                    {
                        if (this.Navigator != null)
                        {
                            this.Navigator.Close();
                        }
                        this.UiVisualizerService.ShowNotification(Strings.SuccessML,
                            Strings.ReportAddSenderToBlacklistSuccesfullyCreated);
                        if (!this.HasLicense(ActionsType.Normal))
                        {
                            return;
                        }
                        // Each selected item contributes its SenderIp, SenderEmail and
                        // SenderDomain, separated by single spaces. The items are joined with ", "
                        // and formatted into Strings.ReportASML, and the entry is logged under
                        // EventIDType.AddSeckidToRansombwareBlacklist.
                        this.ServerInvoker.BeginInvoke(x => x.BeginPutAuditingIntoServerLog, x => x.EndPutAuditingIntoServerLog,
                                            new AuditingData(
                                                UserSession.CurrentToken, this.HostID, UserSession.CurrentUserSession, LogLevelType.Info,
                                                EventIDType.AddSeckidToRansombwareBlacklist, Strings.AdminServerUser, EventResultType.Success,
                                                    string.Format(Strings.ReportASML, string.Join(", ", this.SelectedItems.Select(x => string.Format("{0} {1} {2}", x.SenderIp, x.SenderEmail, x.SenderDomain)))))
                                            );
                    },
                    r =>
                    {
                        this.UiVisualizerService.ShowError(r, this.Navigator);
                    }, false);
            }
        }
        /// <summary>
        /// Delete selected reports from quarantine and add to exploit whitelist
        /// </summary>
        public void DeleteInfectedAddToExploitWhitelist() {
            if (!this.SelectedItem.InQuarantine) {
                // Sends the same BeginAddToExploitWhitelist request and shows the same
                // notification as AddToExploitWhitelist. The audit entry differs only in using
                // EventIDType.Ap_ReportAddToExploitWhitelist and Strings.ReportExpMLI, with the
                // same Url/Path labelling of each item.
                this.ServerInvoker.BeginInvoke(x => x.BeginAddToExploitWhitelist, x => x.EndAddToExploitWhitelist,
                    new IDsParam(this.HostID, this.SelectedItems.Select(i => new IDsItemParam(i.ReportID, i.AntiVirusType)).ToList(), UserSession.CurrentToken),

                    async a => {

                        if (this.Navigator != null) {
                            this.Navigator.Close();
                        }
                        this.UiVisualizerService.ShowNotification(Strings.SuccessML,
                            Strings.ReportAddToExploitWhitelistSuccesfullyCreated);
                        if (!this.HasLicense(ActionsType.Normal)) {
                            return;
                        }
                        this.ServerInvoker.BeginInvoke(x => x.BeginPutAuditingIntoServerLog, x => x.EndPutAuditingIntoServerLog,
                            new AuditingData(
                                UserSession.CurrentToken, this.HostID, UserSession.CurrentUserSession, LogLevelType.Info,
                                EventIDType.Ap_ReportAddToExploitWhitelist, Strings.AdminServerUser, EventResultType.Success, string.Format(
                                    Strings.ReportExpMLI, String.Join(", ",
                                        this.SelectedItems.Select(x => x.Path.StartsWith("http", StringComparison.InvariantCultureIgnoreCase) ? string.Format("Url - {0}", x.Path) : string.Format("Path - {0}", x.Path)))))
                            );
                    },
                    r => { this.UiVisualizerService.ShowError(r, this.Navigator); }, false);
            }
        }
        public void DeleteInfectedAddToAntiRansomwareWhitelist(bool isFolder = false)
        {
            if (!this.SelectedItem.InQuarantine)
            {
                // Uses the anti-ransomware whitelist pair with the same IDsParam shape as the
                // exploit whitelist actions. A successful request is audited under
                // EventIDType.AddToRansombwareAutoWhitelist with Strings.ReportRMLI, using the
                // same "Url - " or "Path - " prefix per item.
                this.ServerInvoker.BeginInvoke(x => x.BeginAddToAntiRansomwareWhitelist, x => x.EndAddToAntiRansomwareWhitelist,
                   new IDsParam(this.HostID, this.SelectedItems.Select(i => new IDsItemParam(i.ReportID, i.AntiVirusType)).ToList(), UserSession.CurrentToken),
                   async a =>
                   {
                       if (this.Navigator != null)
                       {
                           this.Navigator.Close();
                       }
                       this.UiVisualizerService.ShowNotification(Strings.SuccessML,
                           Strings.ReportAddToAntiRansomwareWhitelistSuccesfullyCreated);
                       // As in the other actions, the license check sits after the notification,
                       // so an unlicensed user still sees success but no audit entry is written.
                       if (!this.HasLicense(ActionsType.Normal))
                       {
                           return;
                       }
                       this.ServerInvoker.BeginInvoke(x => x.BeginPutAuditingIntoServerLog, x => x.EndPutAuditingIntoServerLog,
                           new AuditingData(
                               UserSession.CurrentToken, this.HostID, UserSession.CurrentUserSession, LogLevelType.Info,
                               EventIDType.AddToRansombwareAutoWhitelist, Strings.AdminServerUser, EventResultType.Success, string.Format(
                                   Strings.ReportRMLI, String.Join(", ",
                                       this.SelectedItems.Select(x => x.Path.StartsWith("http", StringComparison.InvariantCultureIgnoreCase) ? string.Format("Url - {0}", x.Path) : string.Format("Path - {0}", x.Path)))))
                           );
                   },
                   r =>
                   {
                       this.UiVisualizerService.ShowError(r, this.Navigator);
                   }, false);
            }
        }
        #endregion Public Methods

        public bool CannotDeleteVirusWarningRetry;
        /// <summary>
        /// Cure viruses task for selected files
        /// </summary>
        public void CureVirus()
        {
            // The request is sent with no quarantine check and no success or failure callbacks.
            // This method therefore neither closes the navigator nor shows any notification or
            // error.
            this.ServerInvoker.BeginInvoke(x => x.BeginReportActionCureVirus, x => x.EndReportActionCureVirus,
                new IDsParam(this.HostID, this.SelectedItems.Select(i => new IDsItemParam(i.ReportID, i.AntiVirusType)).ToList(), UserSession.CurrentToken));
        }
        /// <summary>
        /// Adds the selected reports as guard exclusions with WithRootCause set to false, the only
        /// request field that differs from DeleteInfectedAddGuardExcludeWithRoot. This parameter
        /// carries hostId and the items but no session token.
        /// </summary>
        public void DeleteInfectedAddGuardExclude()
        {
            if(!this.SelectedItem.InQuarantine)
            {
                this.ServerInvoker.BeginInvoke(
                    x => x.BeginAddGuardExclude, x => x.EndAddGuardExclude,
                    new AddGuardExcludeParam() { hostId = this.HostID, Items = this.SelectedItems.Select(i => new IDsItemParam(i.ReportID, i.AntiVirusType)).ToList(), WithRootCause = false }
                    , a =>
                    {
                        if (this.Navigator != null)
                        {
                            this.Navigator.Close();
                        }
                        // Both guard actions report success with Strings.Success and
                        // Strings.ReportGuardAddedSuccesfullyCreated, not the SuccessML title used
                        // by the whitelist actions.
                        this.UiVisualizerService.ShowNotification(Strings.Success,
                            Strings.ReportGuardAddedSuccesfullyCreated);
                        if (!this.HasLicense(ActionsType.Normal))
                        {
                            return;
                        }
                        // The audit names the host of each selected item, joined with ", " into
                        // Strings.ReportGLI under EventIDType.AddToGuardWhitelist. Three selected
                        // reports from one host therefore list that host name three times.
                        this.ServerInvoker.BeginInvoke(x => x.BeginPutAuditingIntoServerLog, x => x.EndPutAuditingIntoServerLog,
                                            new AuditingData(
                                                UserSession.CurrentToken, this.HostID, UserSession.CurrentUserSession, LogLevelType.Info,
                                                EventIDType.AddToGuardWhitelist, Strings.AdminServerUser, EventResultType.Success, string.Format(
                                                    Strings.ReportGLI, string.Join(", ", this.SelectedItems.Select(x => x.HostName))))
                                            );
                    },
                    r =>
                    {
                        this.UiVisualizerService.ShowError(r, this.Navigator);
                    }, false);
                
            }    
        }

        public void DeleteInfectedAddGuardExcludeWithRoot()
        {
            if (!this.SelectedItem.InQuarantine)
            {
                // Sets WithRootCause to true; otherwise the request, notification and license gate
                // match DeleteInfectedAddGuardExclude. The audit entry differs only in being
                // logged under EventIDType.AddToGuardRootWhitelist.
                this.ServerInvoker.BeginInvoke(
                    x => x.BeginAddGuardExclude, x => x.EndAddGuardExclude,
                    new AddGuardExcludeParam() { hostId = this.HostID, Items = this.SelectedItems.Select(i => new IDsItemParam(i.ReportID, i.AntiVirusType)).ToList(), WithRootCause = true }
                    ,
                    a =>
                    {
                        if (this.Navigator != null)
                        {
                            this.Navigator.Close();
                        }
                        this.UiVisualizerService.ShowNotification(Strings.Success,
                            Strings.ReportGuardAddedSuccesfullyCreated);
                        if (!this.HasLicense(ActionsType.Normal))
                        {
                            return;
                        }
                        this.ServerInvoker.BeginInvoke(x => x.BeginPutAuditingIntoServerLog, x => x.EndPutAuditingIntoServerLog,
                                            new AuditingData(
                                                UserSession.CurrentToken, this.HostID, UserSession.CurrentUserSession, LogLevelType.Info,
                                                EventIDType.AddToGuardRootWhitelist, Strings.AdminServerUser, EventResultType.Success, string.Format(
                                                    Strings.ReportGLI, string.Join(", ", this.SelectedItems.Select(x => x.HostName))))
                                            );
                    },
                    r =>
                    {
                        // A failed request leaves Navigator open, because the close happens only
                        // in the success callback, and the error is shown against it.
                        this.UiVisualizerService.ShowError(r, this.Navigator);
                    }, false);
            }
        }

    }
}
