/*
 * Decides whether the admin console should open the startup wizard for protection technologies,
 * the MII setting and a defense report, and if so builds a wizard container, wires its data and
 * config services to callbacks that talk to the admin service, and shows the dialog on a new STA
 * thread. Server state is read synchronously before the dialog opens: the reminder flag, the mail
 * options and an HTML report preview. The wizard gets closures that later write choices back to
 * the listed servers, and most of those writes pass a null callback without waiting. A static flag
 * keeps the wizard from being set up a second time while the class is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ReportManager;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Settings;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Helpers;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Repo;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Services;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabNetgroup;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReportmoduleconfig;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;
using Dalnolio.AntiVirus.Business.StartUpWizard.UI;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Controllers
{
    public static class EnableStartupWizardController
    {
        /// <summary>
        /// Set just before setup begins and never cleared in this class, so once one call passes
        /// the checks, every later call yields nothing.
        /// </summary>
        private static bool _isStarted;

        /// <summary>
        /// Being an iterator, nothing here runs until the caller enumerates it, and it yields at
        /// most one task.
        /// </summary>
        public static IEnumerable<Task> ShowEnableProtectionsStartupWizardDialog(DialogFunctionParam param)
        {
            // A null parameter yields an empty sequence instead of throwing.
            if (param == null)
            {
                yield break;
            }

            // IsReminderSet queries the servers on every enumeration, even when the config flag is
            // false or the wizard already ran. The technology page needs an explicit true, so a
            // null flag counts as not set.
            var showTechnologyDialog = IsReminderSet(param.ServerNames, param.AdminService) &&
                                       param.AdminConfig.ShowActivateProtectionTechnologiesDialog == true;

            // Unlike the technology flag, the MII and defense report flags use != false, so null
            // counts as show. For example, in super user mode with one server, ShowMiiDialog null
            // and the other two false still opens the wizard.
            if (!_isStarted &&
                param.IsSuperUserMode &&
                param.ServerNames.Any() &&
                (showTechnologyDialog ||
                param.AdminConfig.ShowMiiDialog != false ||
                param.AdminConfig.ShowDefenseReportDialog != false))
            {
                // Set before any service call so that a re-entrant enumeration during setup yields
                // nothing.
                _isStarted = true;

                // Every service must be registered before the first Resolve below.
                var wizardDiContainer = new WizardDiContainer();
                wizardDiContainer.AddDialogService();
                wizardDiContainer.RegisterSingleton<IMmsDataService, EnableProtectionsDataService>();
                wizardDiContainer.RegisterSingleton<IAdminConfigService, AdminConfigService>();
                wizardDiContainer.AddWizardUi();
                var dialogService = wizardDiContainer.Resolve<IDialogService>();
                // The workflow and the UI get the same three flags so that the wizard's steps and
                // pages agree.
                wizardDiContainer.Resolve<IWizardWorkflow>().ConfigureAdminWorkflow(showTechnologyDialog,
                    param.AdminConfig.ShowMiiDialog, param.AdminConfig.ShowDefenseReportDialog);
                dialogService.ConfigureAdminWizardUi(showTechnologyDialog,
                    param.AdminConfig.ShowMiiDialog, param.AdminConfig.ShowDefenseReportDialog);

                // The cast to the concrete type works because the interface was registered as a
                // singleton of that class, and its Repo must be assigned before the dialog shows.
                var mmsDataService = (EnableProtectionsDataService)wizardDiContainer.Resolve<IMmsDataService>();
                Action<Guid> telemetryAction = guid => SetTelemetryAction(param.ServerNames, guid, param.AdminService);
                Action<Guid> processAction = guid => SetProcessAction(param.ServerNames, guid, param.AdminService);
                // The preview is fetched only when the technology page will appear; otherwise the
                // repo gets an empty string.
                var protectionTechnologyReport = showTechnologyDialog
                    ? GetProtectionTechnologyReport(param.ServerNames.ToList(), param.AdminService, param.Language)
                    : string.Empty;
                mmsDataService.Repo = new EnableProtectionsDataRepo(telemetryAction, processAction, protectionTechnologyReport);

                var configService = (AdminConfigService)wizardDiContainer.Resolve<IAdminConfigService>();
                ConfigureConfigService(param, configService);

                // The returned task completes when ShowDialog returns on the STA thread, or faults
                // with whatever exception it threw.
                yield return StartStaTask(() =>
                {
                    dialogService.ShowDialog<IStartUpViewModel>();
                });
            }
        }

        /// <summary>
        /// Builds an unsaved, disabled report definition with two HTML modules, base queries 91 and
        /// 92, and asks the service to preview it for the given servers. It blocks on Wait, and if
        /// the callback never runs the result stays empty.
        /// </summary>
        private static string GetProtectionTechnologyReport(List<string> serverNames, IAdminServiceProvider adminService, string language)
        {
            var report = string.Empty;
            adminService.InvokeAsync<GetReportDefinitionPreviewParam, string>(x => x.BeginGetReportDefinitionPreview, x => x.EndGetReportDefinitionPreview, new GetReportDefinitionPreviewParam
            {
                ReportDefinition = new ReportDefinition
                {
                    IsReadOnly = false,
                    IsEnabled = false,
                    TenantId = null,
                    Language = language,
                    Modules = new List<ReportModuleDefinition>
                    {
                        new ReportModuleDefinition
                        {
                            ModuleSettings = new ReportModuleSettings { ModuleFormat = ReportModuleFormat.Html },
                            ModuleInfo = new ReportModuleInfo { BaseQueryID = 91 }
                        },
                        new ReportModuleDefinition
                        {
                            ModuleSettings = new ReportModuleSettings { ModuleFormat = ReportModuleFormat.Html },
                            ModuleInfo = new ReportModuleInfo { BaseQueryID = 92 }
                        }
                    }
                },
                ServerNames = serverNames
            },
            html =>
            {
                // The callback writes into the captured local, which is why the method waits
                // before returning it.
                report = html;
            }).Wait();
            return report;
        }

        /// <summary>
        /// Mail options are read once, here during setup, while the MII and defense report work is
        /// deferred into closures the wizard calls later.
        /// </summary>
        private static void ConfigureConfigService(DialogFunctionParam param, AdminConfigService configService)
        {
            Action<bool> setMiiModuleSetting = enabled => SetMiiSetting(param.ServerNames, enabled, param.AdminService, param.TargetNetgroupIds);
            var isAlertingAlreadySet = AreMailOptionsSet(param.AdminService, param.ServerNames.ToList());
            Action<DefenseReportConfiguration> configureDefenseReport = (config) => ConfigureDefenseReport(config, param.AdminService, param.ServerNames.ToList());
            configService.Repo = new AdminConfigRepo(setMiiModuleSetting, configureDefenseReport, param.ServerNames, isAlertingAlreadySet);
        }

        /// <summary>
        /// Returns true only when the combined result has both a non-blank sender and a non-blank
        /// server. For example, sender "" and server "mail" gives false.
        /// </summary>
        private static bool AreMailOptionsSet(IAdminServiceProvider adminService, List<string> serverNames)
        {
            var optionsSet = false;
            adminService.InvokeAsync<List<string>, GetMailOptionsResult>(x => x.BeginGetMailOptions, x => x.EndGetMailOptions, serverNames, result =>
            {
                var serverSetting = result.MailServerSettings;
                optionsSet = !string.IsNullOrWhiteSpace(serverSetting.MailSender) && !string.IsNullOrWhiteSpace(serverSetting.MailServer);
            }).Wait();
            return optionsSet;
        }

        /// <summary>
        /// Clears ShowMiiDialog on each server whether enabled is true or false, then applies
        /// MiiEnabled once to the target netgroups.
        /// </summary>
        private static void SetMiiSetting(IEnumerable<string> serverNames, bool enabled, IAdminServiceProvider adminService, IDsParam paramTargetNetgroupIds)
        {
            foreach (var serverName in serverNames)
            {
                adminService.InvokeAsync<SetAdminConfigParam>(x => x.BeginSetAdminConfig, x => x.EndSetAdminConfig, new SetAdminConfigParam
                {
                    AdminConfig = new Server.Infrastructure.Contracts.Admin.AdminConfigDto
                    {
                        ShowMiiDialog = false
                    },
                    ServerName = serverName
                }, null);
            }

            // Sent a single time for all target netgroups rather than once per server.
            adminService.InvokeAsync<ApplySettingsByIDParam<ClientSettingsWithAuditing>>(x => x.BeginApplyClientSettings, x => x.EndApplyClientSettings, new ApplySettingsByIDParam<ClientSettingsWithAuditing>
            {
                NetgroupIDs = paramTargetNetgroupIds,
                PayLoad = new ClientSettingsWithAuditing
                {
                    ClientSettings = new ClientSettings
                    {
                        MiiEnabled = enabled
                    },
                    CurrentNode = string.Empty,
                    CurrentNodeType = null,
                    GroupNetgroupId = -1
                },
                ApplyForGroup = false
            }, null);
        }

        /// <summary>
        /// Runs up to three independent steps. The last one always runs, so ShowDefenseReportDialog
        /// is cleared on every server even when the user set up neither mail nor a subscription.
        /// </summary>
        private static void ConfigureDefenseReport(DefenseReportConfiguration config, IAdminServiceProvider adminService, List<string> serverNames)
        {
            if (config.ConfigureMailServer)
            {
                // AuthEvent from the wizard is stored as Reauthenticate, and the other SMTP auth
                // fields copy across by name.
                var smtpSettings = new ServerSettingsSmtpAuthItem
                {
                    AuthEventInterval = config.SmtpAuthConfiguration.AuthEventInterval,
                    AuthMode = config.SmtpAuthConfiguration.AuthMode,
                    PopServer = config.SmtpAuthConfiguration.PopServer,
                    Reauthenticate = config.SmtpAuthConfiguration.AuthEvent,
                    UserName = config.SmtpAuthConfiguration.UserName,
                    UserPassword = config.SmtpAuthConfiguration.UserPassword
                };
                var mailServerSettings = new MailServerSettingsItem
                {
                    MailPort = config.Port,
                    MailSender = config.SenderMailAddress,
                    MailServer = config.MailServer,
                    SmtpSettings = smtpSettings
                };
                // Sent with an empty MailGroups list.
                adminService.InvokeAsync<SetMailOptionsParam>(x => x.BeginSetMailOptions, x => x.EndSetMailOptions, new SetMailOptionsParam
                {
                    ServerNames = serverNames,
                    MailServerSettings = mailServerSettings,
                    MailGroups = new List<MailGroupItem>()
                }, null);
            }

            if (config.Subscribed)
            {
                var mailConfigInfos = new List<Server.Infrastructure.Contracts.Report.MailConfigInfo>();
                // A blank address leaves the recipient list empty, but the report update is still
                // sent with the chosen schedule.
                if (!string.IsNullOrWhiteSpace(config.MailAddress))
                {
                    mailConfigInfos.Add(new Server.Infrastructure.Contracts.Report.MailConfigInfo { Recipient = config.MailAddress });
                }

                adminService.InvokeAsync<UpdateReportDefinitionByGuid>(x => x.BeginUpdateReportDefinitionByStartupWizard, x => x.EndUpdateReportDefinitionByStartupWizard, new UpdateReportDefinitionByGuid
                {
                    Guid = "2b4bac5c-9bca-40a1-993a-e131ddbe4c21",
                    ServerNames = serverNames,
                    ScheduleType = config.ScheduleType,
                    MailConfigInfos = mailConfigInfos
                }, null);
            }

            foreach (var serverName in serverNames)
            {
                adminService.InvokeAsync<SetAdminConfigParam>(x => x.BeginSetAdminConfig, x => x.EndSetAdminConfig, new SetAdminConfigParam
                {
                    AdminConfig = new Server.Infrastructure.Contracts.Admin.AdminConfigDto
                    {
                        ShowDefenseReportDialog = false
                    },
                    ServerName = serverName
                }, null);
            }
        }

        /// <summary>
        /// Asks each server in turn and blocks on each answer, stopping at the first server that
        /// reports the reminder action. For servers A, B and C where A answers false and B answers
        /// true, C is never asked and the result is true. An empty list gives false.
        /// </summary>
        private static bool IsReminderSet(IEnumerable<string> serverNames, IAdminServiceProvider adminService)
        {
            var isReminderSet = false;
            foreach (var serverName in serverNames)
            {
                adminService.InvokeAsync<IsActionGuidSetParam, bool>(x => x.BeginIsActionGuidSet,
                    x => x.EndIsActionGuidSet,
                    new IsActionGuidSetParam { ServerName = serverName, ActionGuid = MmsActionGuids.SetReminder },
                    result => { isReminderSet = result; }).Wait();
                if (isReminderSet)
                {
                    break;
                }
            }

            return isReminderSet;
        }

        /// <summary>
        /// Sends the chosen guid to every server without waiting for any of them.
        /// </summary>
        private static void SetTelemetryAction(IEnumerable<string> serverNames, Guid guid, IAdminServiceProvider adminService)
        {
            foreach (var serverName in serverNames)
            {
                adminService.InvokeAsync<SetTelemetryParam>(x => x.BeginSetTelemetry, x => x.EndSetTelemetry,
                    new SetTelemetryParam
                    {
                        ServerName = serverName,
                        Guid = guid
                    }, null);
            }
        }

        /// <summary>
        /// Records the action guid on each server. Only for ApplyMonitorSettings does it also clear
        /// that server's ShowActivateProtectionTechnologiesDialog, so other actions leave the
        /// technology page enabled.
        /// </summary>
        private static void SetProcessAction(IEnumerable<string> serverNames, Guid guid, IAdminServiceProvider adminService)
        {
            foreach (var serverName in serverNames)
            {
                adminService.InvokeAsync<SetProcessActionParam>(x => x.BeginSetProcessAction, x => x.EndSetProcessAction,
                    new SetProcessActionParam
                    {
                        ServerName = serverName,
                        Guid = guid
                    }, null);
                if (guid == MmsActionGuids.ApplyMonitorSettings)
                {
                    adminService.InvokeAsync<SetAdminConfigParam>(x => x.BeginSetAdminConfig, x => x.EndSetAdminConfig, new SetAdminConfigParam
                    {
                        AdminConfig = new Server.Infrastructure.Contracts.Admin.AdminConfigDto
                        {
                            ShowActivateProtectionTechnologiesDialog = false
                        },
                        ServerName = serverName
                    }, null);
                }
            }
        }

        // Dialogs must be running in STA thread.
        private static Task StartStaTask(Action action)
        {
            // Links the thread's outcome to a task the caller can await, since a raw thread
            // returns nothing.
            var tcs = new TaskCompletionSource<object>();
            var thread = new Thread(() =>
            {
                try
                {
                    action();
                    tcs.SetResult(null);
                }
                catch (Exception e)
                {
                    tcs.SetException(e);
                }
            });
            // The apartment state has to be set before Start, because it cannot be changed once
            // the thread is running.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return tcs.Task;
        }
    }
}
