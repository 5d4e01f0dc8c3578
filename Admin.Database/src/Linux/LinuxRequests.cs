/*
 * Moves Postfix anti-spam, Postfix antivirus and Squid settings between the admin database types
 * and remote servers reached through ILinuxWcfController. Each apply method builds one task per
 * entry of param.NetgroupIDs. The task is addressed by that entry's server name, and its action
 * maps the database-side settings into the server contract type and sends them with that entry's
 * IDs. Each get method builds one task per entry of param.AllItems and maps every reply back into
 * the database-side type. It then folds the replies into one result: settings are merged through
 * ObjectComparer.UpdateDiff, conflict flags are OR-ed and conflicting clients from all servers are
 * concatenated. The private helpers copy list items field by field between the two type families.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Linux;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabPostfixsettings;
using AntiSpamListItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AntiSpamListItem;
using DiffNetgroupItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.DiffNetgroupItem;
using PostfixAntiSpamSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.PostfixAntiSpamSettings;
using PostfixCommonSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.PostfixCommonSettings;
using SquidSettings = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.SquidSettings;
using SquidBlacklistItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.SquidBlacklistItem;
using GetPostfixAntiSpamSettingsResult = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetPostfixAntiSpamSettingsResult;
using GetPostfixCommonSettingsResult = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetPostfixCommonSettingsResult;
using GetSquidSettingsResult = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Linux.GetSquidSettingsResult;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Linux
{
  using Server = Dalnolio.AntiVirus.Business.Admin.Server;

  /// <summary>
  /// The class has no fields, so nothing is kept between calls; every method works only on its
  /// argument and the replies of its own Execute call.
  /// </summary>
  public sealed class LinuxRequests : MmsRequestClient
  {
    /// <summary>
    /// Only forwards the request manager to MmsRequestClient; the RequestManager used by every
    /// method below comes from there.
    /// </summary>
    public LinuxRequests(RequestManager requestManager) : base(requestManager)
    {
    }

    /// <summary>
    /// Sends one anti-spam configuration to every server listed in param.NetgroupIDs, each with its
    /// own netgroup IDs.
    /// </summary>
    public void ApplyPostfixAntiSpamSettings(ApplySettingsByIDParam<PostfixAntiSpamSettings> param)
    {
      // One task per server entry; an empty NetgroupIDs gives an empty list, which is still passed
      // to Execute.
      var asks = new List<TaskParam<ILinuxWcfController>>();
      foreach (var request in param.NetgroupIDs)
      {
        var ask = new TaskParam<ILinuxWcfController>();
        // Server routes the task to that server's controller, and request.IDs below are only the
        // netgroups belonging to that entry.
        ask.Server = request.ServerName;
        // The lambda captures the foreach variable request; since C# 5 each iteration has its own
        // copy, so each task sends its own entry's IDs. It also captures param, so PayLoad is read
        // when the action runs, not when the task is built.
        ask.Action = (s) =>
                     {
                       // Enum actions are cast to int? for the contract: a null action stays null,
                       // otherwise the enum's underlying number is sent. Null blacklist or
                       // whitelist collections stay null rather than becoming empty lists, and
                       // Select(CreateAntiSpamListItem) picks the overload taking the
                       // database-side item from the element type.
                       s.ApplyPostfixAntiSpamSettings(new ApplyPostfixAntiSpamParam
                                                      {
                                                        NetgroupIds = request.IDs, ApplyForGroup = param.ApplyForGroup, PostfixAntiSpamSettings = new Server.Infrastructure.Contracts.Linux.PostfixAntiSpamSettings
                                                                                                                                                   {
                                                                                                                                                     EnableAntiSpam     = param.PayLoad.EnableAntiSpam,
                                                                                                                                                     BlacklistItems     = param.PayLoad.BlacklistItems?.Select(CreateAntiSpamListItem).ToList(),
                                                                                                                                                     HighSpamAction     = (int?)param.PayLoad.HighSpamAction,
                                                                                                                                                     HighSpamBody       = param.PayLoad.HighSpamBody,
                                                                                                                                                     HighSpamSubject    = param.PayLoad.HighSpamSubject,
                                                                                                                                                     LowSpamAction      = (int?)param.PayLoad.LowSpamAction,
                                                                                                                                                     LowSpamBody        = param.PayLoad.LowSpamBody,
                                                                                                                                                     LowSpamSubject     = param.PayLoad.LowSpamSubject,
                                                                                                                                                     MediumSpamAction   = (int?)param.PayLoad.MediumSpamAction,
                                                                                                                                                     MediumSpamBody     = param.PayLoad.MediumSpamBody,
                                                                                                                                                     MediumSpamSubject  = param.PayLoad.MediumSpamSubject,
                                                                                                                                                     ReportHighSpam     = param.PayLoad.ReportHighSpam,
                                                                                                                                                     ReportLowSpam      = param.PayLoad.ReportLowSpam,
                                                                                                                                                     ReportMediumSpam   = param.PayLoad.ReportMediumSpam,
                                                                                                                                                     UseBlacklist       = param.PayLoad.UseBlacklist,
                                                                                                                                                     UseWhitelist       = param.PayLoad.UseWhitelist,
                                                                                                                                                     WhitelistItems     = param.PayLoad.WhitelistItems?.Select(CreateAntiSpamListItem).ToList()
                                                                                                                                                   }
                                                      });
                     };
        asks.Add(ask);
      }
      // All tasks go out in one call after the loop, so Execute only runs once every task has been
      // built.
      RequestManager.Service.Execute(asks);
    }

    /// <summary>
    /// Same fan-out as ApplyPostfixAntiSpamSettings, carrying only the four antivirus fields.
    /// </summary>
    public void ApplyPostfixCommonSettings(ApplySettingsByIDParam<PostfixCommonSettings> param)
    {
      var asks = new List<TaskParam<ILinuxWcfController>>();
      foreach (var request in param.NetgroupIDs)
      {
        var ask = new TaskParam<ILinuxWcfController>();
        ask.Server = request.ServerName;
        ask.Action = (s) =>
                     {
                       // AntiVirusAction is sent as int?, so a null action stays null and any
                       // other value becomes the enum's underlying number.
                       s.ApplyPostfixCommonSettings(new ApplyPostfixCommonSettingsParam
                                                      {
                                                        NetgroupIds = request.IDs, ApplyForGroup = param.ApplyForGroup, PostfixCommonSettings = new Server.Infrastructure.Contracts.Linux.PostfixCommonSettings
                                                                                                                                               {
                                                                                                                                                 AntiVirusAction    = (int?)param.PayLoad.AntiVirusAction,
                                                                                                                                                 AntiVirusBody      = param.PayLoad.AntiVirusBody,
                                                                                                                                                 AntiVirusSubject   = param.PayLoad.AntiVirusSubject,
                                                                                                                                                 EnableAntiVirus    = param.PayLoad.EnableAntiVirus
                                                                                                                                               }
                                                      });
                     };
        asks.Add(ask);
      }
      RequestManager.Service.Execute(asks);
    }

    /// <summary>
    /// Same fan-out again for Squid settings, written as an expression-bodied lambda instead of a
    /// block.
    /// </summary>
    public void ApplySquidSettings(ApplySettingsByIDParam<SquidSettings> param)
    {
      var asks = new List<TaskParam<ILinuxWcfController>>();
      foreach (var request in param.NetgroupIDs)
      {
        var ask = new TaskParam<ILinuxWcfController>();
        ask.Server = request.ServerName;
        ask.Action =
          (s) =>
          s.ApplySquidSettings(new ApplySquidSettingsParam
                               {
                                 NetgroupIds = request.IDs, ApplyForGroup = param.ApplyForGroup, SquidSettings = new Server.Infrastructure.Contracts.Linux.SquidSettings
                                                                                                                  {
                                                                                                                    Blacklist       = param.PayLoad.Blacklist?.Select(CreateSquidBlackList).ToList(),
                                                                                                                    EnableReports   = param.PayLoad.EnableReports,
                                                                                                                    EnableSecSrv    = param.PayLoad.EnableSecSrv,
                                                                                                                    EnableVirusScan = param.PayLoad.EnableVirusScan
                                                                                                                  }
                               });
        asks.Add(ask);
      }
      RequestManager.Service.Execute(asks);
    }

    /// <summary>
    /// Asks every server in param.AllItems for its anti-spam settings for the selected item and
    /// merges the replies into one result.
    /// </summary>
    public GetPostfixAntiSpamSettingsResult GetPostfixAntiSpamSettings(GetSettingsParam param)
    {
      var asks = new List<TaskParam<ILinuxWcfController, Server.Infrastructure.Contracts.Linux.GetPostfixAntiSpamSettingsResult>>();
      // Built with Select instead of a loop, but each lambda captures its own entry p, so each
      // task asks its server for that entry's IDs; param.SelectedItem.ID is the same for every
      // task.
      asks.AddRange(param.AllItems.Select(p => new TaskParam<ILinuxWcfController, Server.Infrastructure.Contracts.Linux.GetPostfixAntiSpamSettingsResult>
                                               {
                                                 Server = p.ServerName, Action = (s) => s.GetPostfixAntiSpamSettings(p.IDs, param.SelectedItem.ID)
                                               }));

      // Each result carries the reply in Value and the answering server in Server, and the merge
      // below uses both.
      var taskResults = RequestManager.Service.Execute(asks);
      var result = new GetPostfixAntiSpamSettingsResult();

      // sum holds the merged settings so far; it is typed object because UpdateDiff takes and
      // returns object, and it starts null so the first reply has nothing to merge with.
      object sum = null;
      foreach (var taskResult in taskResults)
      {
        // r.Settings and r.ConflictSettings are read without null checks, so each reply must carry
        // both.
        var r = taskResult.Value;
        // Maps the reply back into the database-side type; int? actions are cast to
        // AntiSpamAction?, so null stays null, and null list collections stay null.
        var set = new PostfixAntiSpamSettings
                  {
                    EnableAntiSpam = r.Settings.EnableAntiSpam,
                    UseWhitelist   = r.Settings.UseWhitelist,
                    UseBlacklist   = r.Settings.UseBlacklist,
                    LowSpamAction  = (AntiSpamAction?)r.Settings.LowSpamAction,
                    LowSpamBody    = r.Settings.LowSpamBody,
                    LowSpamSubject = r.Settings.LowSpamSubject,
                    MediumSpamAction = (AntiSpamAction?)r.Settings.MediumSpamAction,
                    MediumSpamBody = r.Settings.MediumSpamBody,
                    MediumSpamSubject = r.Settings.MediumSpamSubject,
                    HighSpamAction = (AntiSpamAction?)r.Settings.HighSpamAction,
                    HighSpamBody = r.Settings.HighSpamBody,
                    HighSpamSubject = r.Settings.HighSpamSubject,
                    ReportHighSpam = r.Settings.ReportHighSpam,
                    ReportLowSpam = r.Settings.ReportLowSpam,
                    ReportMediumSpam = r.Settings.ReportMediumSpam,
                    BlacklistItems = r.Settings.BlacklistItems?.Select(CreateAntiSpamListItem).ToList(),
                    WhitelistItems = r.Settings.WhitelistItems?.Select(CreateAntiSpamListItem).ToList()
                  };

        var resultSettings = set;
        
        // Conflict flags are collected only when a specific server is selected, that is,
        // SelectedItem.ServerName is non-empty; otherwise every flag keeps its default.
        if (!string.IsNullOrEmpty(param.SelectedItem.ServerName))
        {
          // Flags are OR-ed across replies, so one reporting server is enough: replies of false,
          // true and false give true, and once true a flag stays true.
          result.EnableAntiSpamConflict   |= r.ConflictSettings.EnableAntiSpamConflict;
          result.EnableWhitelistConflict  |= r.ConflictSettings.EnableWhitelistConflict;
          result.EnableBlacklistConflict  |= r.ConflictSettings.EnableBlacklistConflict;
          result.LowSpamActionConflict    |= r.ConflictSettings.LowSpamActionConflict;
          result.LowSpamBodyConflict      |= r.ConflictSettings.LowSpamBodyConflict;
          result.LowSpamSubjectConflict   |= r.ConflictSettings.LowSpamSubjectConflict;
          result.MediumSpamActionConflict |= r.ConflictSettings.MediumSpamActionConflict;
          result.MediumSpamBodyConflict   |= r.ConflictSettings.MediumSpamBodyConflict;
          result.MediumSpamSubjectConflict|= r.ConflictSettings.MediumSpamSubjectConflict;
          result.HighSpamActionConflict   |= r.ConflictSettings.HighSpamActionConflict;
          result.ReportHighSpamConflict   |= r.ConflictSettings.ReportHighSpamConflict;
          result.HighSpamSubjectConflict  |= r.ConflictSettings.HighSpamSubjectConflict;
          result.HighSpamBodyConflict     |= r.ConflictSettings.HighSpamBodyConflict;
          result.ReportLowSpamConflict    |= r.ConflictSettings.ReportLowSpamConflict;
          result.ReportMediumSpamConflict |= r.ConflictSettings.ReportMediumSpamConflict;
        }

        // Each server's conflicting clients are converted together with that server's name and
        // appended, so with two servers reporting 2 and 3 clients the list ends with 5. A null
        // reply list adds nothing, and the ?? turns the initial null into an empty list.
        result.ConflictingClients = (result.ConflictingClients ?? new List<DiffNetgroupItem>()).Concat(taskResult.Value?.ConflictClients?.Select(item => DiffNetgroupItem.Convert(item, taskResult.Server)) ?? Enumerable.Empty<DiffNetgroupItem>()).ToList();
        // UpdateDiff receives the running value and this reply's settings, and its return value
        // replaces the running value; with no replies it is never called and sum stays null.
        sum = ObjectComparer.UpdateDiff(sum, resultSettings);
      }
      // The as cast yields null when sum is null or not a PostfixAntiSpamSettings, so Settings is
      // null when AllItems is empty.
      result.Settings = sum as PostfixAntiSpamSettings;
      return result;
    }

    /// <summary>
    /// Same pattern as GetPostfixAntiSpamSettings for the four antivirus fields, with a foreach
    /// building the tasks.
    /// </summary>
    public GetPostfixCommonSettingsResult GetPostfixCommonSettings(GetSettingsParam param)
    {
      var asks = new List<TaskParam<ILinuxWcfController, Server.Infrastructure.Contracts.Linux.GetPostfixCommonSettingsResult>>();
      foreach (var p in param.AllItems)
      {
        var ask = new TaskParam<ILinuxWcfController, Server.Infrastructure.Contracts.Linux.GetPostfixCommonSettingsResult>();
        ask.Server = p.ServerName;
        // Each task captures its own loop variable p, so each server is asked for the IDs of its
        // own entry.
        ask.Action = (s) => s.GetPostfixCommonSettings(p.IDs, param.SelectedItem.ID);
        asks.Add(ask);
      }

      var taskResults = RequestManager.Service.Execute(asks);
      var result = new GetPostfixCommonSettingsResult();

      object sum = null;
      foreach (var taskResult in taskResults)
      {
        var r = taskResult.Value;
        var set = new PostfixCommonSettings
                  {
                    AntiVirusAction = (AntiVirusAction?)r.Settings.AntiVirusAction,
                    AntiVirusBody = r.Settings.AntiVirusBody,
                    AntiVirusSubject = r.Settings.AntiVirusSubject,
                    EnableAntiVirus = r.Settings.EnableAntiVirus
                  };

        var resultSettings = set;

         // As in the anti-spam method, flags are OR-ed only when a specific server is selected, so
         // any single reporting reply sets a flag.
         if (!string.IsNullOrEmpty(param.SelectedItem.ServerName))
        {
          result.AntiVirusActionConflict |= r.ConflictSettings.AntiVirusActionConflict;
          result.AntiVirusBodyConflict |= r.ConflictSettings.AntiVirusBodyConflict;
          result.AntiVirusSubjectConflict |= r.ConflictSettings.AntiVirusSubjectConflict;
          result.EnableAntiVirusConflict |= r.ConflictSettings.EnableAntiVirusConflict;
         }
        
        // Appends this server's conflicting clients tagged with its name; a null list adds
        // nothing.
        result.ConflictingClients = (result.ConflictingClients ?? new List<DiffNetgroupItem>()).Concat(taskResult.Value?.ConflictClients?.Select(item => DiffNetgroupItem.Convert(item, taskResult.Server)) ?? Enumerable.Empty<DiffNetgroupItem>()).ToList();
        // Folds this reply into the running merge; with no replies sum stays null.
        sum = ObjectComparer.UpdateDiff(sum, resultSettings);
      }
      // Null when no reply was merged or the merge is not a PostfixCommonSettings.
      result.Settings = sum as PostfixCommonSettings;
      return result;
    }

    /// <summary>
    /// Same pattern for Squid settings; the reply's settings are in SquidSettings rather than
    /// Settings.
    /// </summary>
    public GetSquidSettingsResult GetSquidSettings(GetSettingsParam param)
    {
      var asks = new List<TaskParam<ILinuxWcfController, Server.Infrastructure.Contracts.Linux.GetSquidSettingsResult>>();
      foreach (var p in param.AllItems)
      {
        var ask = new TaskParam<ILinuxWcfController, Server.Infrastructure.Contracts.Linux.GetSquidSettingsResult>();
        ask.Server = p.ServerName;
        ask.Action = (s) => s.GetSquidSettings(p.IDs, param.SelectedItem.ID);
        asks.Add(ask);
      }

      var taskResults = RequestManager.Service.Execute(asks);
      var result = new GetSquidSettingsResult();

      object sum = null;
      foreach (var taskResult in taskResults)
      {
        var r = taskResult.Value;
        // A null Blacklist in the reply becomes an empty list here, so the merge sees an empty
        // list rather than null. Each item's int Type is cast to the model's Type enum, and only
        // Definition, Type, ID and IsUndef are copied back.
        var set = new SquidSettings
                  {
                    EnableVirusScan = r.SquidSettings.EnableVirusScan,
                    EnableSecSrv = r.SquidSettings.EnableSecSrv,
                    EnableReports = r.SquidSettings.EnableReports,
                    Blacklist = taskResult.Value.SquidSettings.Blacklist?.Select(item => new SquidBlacklistItem
                                                                                          {
                                                                                            Definition = item.Definition, Type = (Server.Infrastructure.Models.TabSquidblacklistitem.Type) item.Type, ID = item.ID, IsUndef = item.IsUndef
                                                                                          }).ToList() ?? new List<SquidBlacklistItem>()
                  };

        var resultSettings = set;

        // Only the three switch flags have conflict flags, and they are OR-ed only when a specific
        // server is selected.
        if (!string.IsNullOrEmpty(param.SelectedItem.ServerName))
        {
          result.EnableVirusScanConflict |= r.ConflictSettings.EnableVirusScanConflict;
          result.EnableSecSrvConflict |= r.ConflictSettings.EnableSecSrvConflict;
          result.EnableReportsConflict |= r.ConflictSettings.EnableReportsConflict;
        }

        // Appends this server's conflicting clients tagged with its name; a null list adds
        // nothing.
        result.ConflictingClients = (result.ConflictingClients ?? new List<DiffNetgroupItem>()).Concat(taskResult.Value?.ConflictClients?.Select(item => DiffNetgroupItem.Convert(item, taskResult.Server)) ?? Enumerable.Empty<DiffNetgroupItem>()).ToList();
        sum = ObjectComparer.UpdateDiff(sum, resultSettings);
      }

      // The merged value goes to SquidSettings rather than Settings, and the as cast gives null
      // when nothing was merged.
      result.SquidSettings = sum as SquidSettings;
      return result;
    }

    /// <summary>
    /// Copies a server-side list item into the database-side type; all five fields are copied
    /// unchanged.
    /// </summary>
    private AntiSpamListItem CreateAntiSpamListItem(Server.Infrastructure.Contracts.Linux.AntiSpamListItem item)
    {
      return new AntiSpamListItem
             {
               ID      = item.ID,
               IsUndef = item.IsUndef,
               Deleted = item.Deleted,
               Added   = item.Added,
               Entry   = item.Entry
             };
    }

    /// <summary>
    /// Reverse of the overload above, used when sending; C# picks between the two by parameter
    /// type, so the same method-group name works in both directions.
    /// </summary>
    private Server.Infrastructure.Contracts.Linux.AntiSpamListItem CreateAntiSpamListItem(AntiSpamListItem r)
    {
      return new Server.Infrastructure.Contracts.Linux.AntiSpamListItem
             {
               Entry   = r.Entry,
               ID      = r.ID,
               IsUndef = r.IsUndef,
               Added   = r.Added,
               Deleted = r.Deleted
             };
    }

    /// <summary>
    /// Used only when sending Squid settings; the enum Type is sent as its underlying int, the
    /// inverse of the cast in GetSquidSettings, and Added and Deleted are carried over.
    /// </summary>
    private Server.Infrastructure.Contracts.Linux.SquidBlacklistItem CreateSquidBlackList(SquidBlacklistItem item)
    {
      return new Server.Infrastructure.Contracts.Linux.SquidBlacklistItem()
             {
               ID = item.ID,
               Added = item.Added,
               Deleted = item.Deleted,
               IsUndef = item.IsUndef,
               Definition = item.Definition,
               Type = (int)item.Type
             };
    }
  }
}
