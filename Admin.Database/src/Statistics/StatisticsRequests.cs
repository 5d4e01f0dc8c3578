/*
 * Sends dashboard statistics queries to several servers and merges their answers. Each method
 * builds one task per entry in the IDs parameter, pairing that entry's server name with a call on
 * IDashboardWcfController for its netgroup IDs. It passes the task list to
 * RequestManager.Service.Execute and then combines the per-server results: client statistics are
 * joined with their server name attached, virus names are joined and trimmed to a requested count,
 * and sender counts are summed per sender.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Statistic;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Dashboard;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabReport;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Statistics
{
  public sealed class StatisticsRequests : MmsRequestClient
  {
    public StatisticsRequests(RequestManager requestManager)
      : base(requestManager)
    {
    }

    /// <summary>
    /// Reçoit des netgroups comme critère et retourne la statistique des clients de ces netgroups.
    /// </summary>
    public List<ClientStatisticsItem> GetClientStatistics(IDsParam netgroupIDs)
    {
      // The lambda captures p, so each task queries only the IDs of its own entry on its own
      // server.
      List<TaskParam<IDashboardWcfController, List<ClientStatisticsDto>>> listTask = (from p in netgroupIDs
                                                                                      select new TaskParam<IDashboardWcfController, List<ClientStatisticsDto>>()
                                                                                      {
                                                                                        Server = p.ServerName,
                                                                                        Action = (IDashboardWcfController s) => s.GetClientStatistics(p.IDs)
                                                                                      }).ToList();
      List<TaskResult<List<ClientStatisticsDto>>> results = this.RequestManager.Service.Execute(listTask);

      List<ClientStatisticsItem> statistics = new List<ClientStatisticsItem>();
      // result.Server is passed to Convert so that each merged item keeps the server it came from.
      foreach (TaskResult<List<ClientStatisticsDto>> result in results)
        statistics.AddRange(result.Value.Select(statistic => ClientStatisticsItem.Convert(statistic, result.Server)));

      return statistics;
    }

    public List<ItemPair<string, int>> GetToplistVirusNames(IDsParam param, DateTime? dateFrom, DateTime? dateTo, int count)
    {
      // Every task gets the same date range and count, so each server returns its own top list,
      // which is merged below.
      List<TaskParam<IDashboardWcfController, List<GetToplistVirusNamesDto>>> listTask = param.Select(p => new TaskParam<IDashboardWcfController, List<GetToplistVirusNamesDto>>()
      {
        Server = p.ServerName,
        Action = s => s.GetToplistVirusNames(
          new GetToplistVirusNamesParam
          {
            NetgroupIds = p.IDs,
            From = dateFrom,
            To = dateTo,
            Count = count
          })
      }).ToList();

      List<TaskResult<List<GetToplistVirusNamesDto>>> results = this.RequestManager.Service.Execute(listTask);

      List<ItemPair<string, int>> toplist = new List<ItemPair<string, int>>();

      foreach (var result in results)
      {
        // Names are not merged across servers, so a name reported by two servers appears twice,
        // with separate counts.
        toplist.AddRange(result.Value.Select(item => new ItemPair<string, int>(item.Name, item.Count)));
      }

      // Si resultat superieur au nombre demandé, on recupère les count plus gros et on supprime le reste
      if (toplist.Count > count)
      {
        // Sorting is descending by count, and it happens only when trimming is needed. Otherwise
        // the list is returned in server order. For example, with count 2 and values [5, 9, 3],
        // the sort gives [9, 5, 3] and RemoveRange(2, 1) leaves [9, 5].
        toplist.Sort((a, b) => b.Value.CompareTo(a.Value));
        toplist.RemoveRange(count, toplist.Count - count);
      }

      return toplist;
    }

    public Dictionary<Sender, int> GetToplistSenders(IDsParam param, DateTime? dateFrom, DateTime? dateTo)
    {
      // This method takes no count, so the whole merged set is returned.
      List<TaskParam<IDashboardWcfController, List<GetToplistSendersDto>>> listTask = param.Select(p => new TaskParam<IDashboardWcfController, List<GetToplistSendersDto>>()
      {
        Server = p.ServerName,
        Action = s => s.GetToplistSenders(
          new GetToplistSendersParam()
          {
            NetgroupIds = p.IDs,
            From = dateFrom,
            To = dateTo,
          })
      }).ToList();

      List<TaskResult<List<GetToplistSendersDto>>> results = this.RequestManager.Service.Execute(listTask);

      Dictionary<Sender, int> toplist = new Dictionary<Sender, int>();

      foreach (var result in results)
      {
        foreach (GetToplistSendersDto item in result.Value)
        {
          // Counts for the same sender are summed across servers. For example, 4 from one server
          // and 6 from another give 10.
          if (toplist.ContainsKey((Sender)item.Sender))
            toplist[(Sender)item.Sender] += item.Count;
          else
            toplist.Add((Sender)item.Sender, item.Count);
        }
      }

      return toplist;
    }
  }
}
