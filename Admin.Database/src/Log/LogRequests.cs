/*
 * Fans log and report operations out to one or more named servers through the request manager, and
 * turns their contract objects into the admin-side items. Every method first builds one task
 * parameter per server, pairing the server name with a lambda that calls the log controller. It
 * then hands the whole list to RequestManager.Service.Execute and reads each returned task's
 * Server and Value. The two paged queries make two passes: they collect a count from each server,
 * let GetPaging split the requested page into a per-server offset and limit, then fetch only those
 * slices and merge them. The incident-source query sorts report ids into sender groups separately
 * for each server.
 */
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Serverlog;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Tenant;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Log;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;
using CommentItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.CommentItem;
using EditCommentsParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.EditCommentsParam;
using ExportReportItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ExportReportItem;
using GetReportIncidentSourceInfoParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetReportIncidentSourceInfoParam;
using GetReportItemsParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.GetReportItemsParam;
using ReportItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Report.ReportItem;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Log
{
	using Server = Dalnolio.AntiVirus.Business.Admin.Server;

	/// <summary>
	/// Holds no state of its own; every call goes through the RequestManager supplied to the base
	/// class.
	/// </summary>
	public sealed class LogRequests : MmsRequestClient
	{
		public LogRequests(RequestManager requestManager)
			: base(requestManager)
		{
		}

		/// <summary>
		/// Asks a single server for its status log file and returns its text.
		/// </summary>
		public string GetServerStatusLogFile(string serverName)
		{
			var result = RequestManager.Service.Execute<ILogWcfController, GetServerStatusLogFileResult>(
				serverName,
				s => s.GetServerStatusLogFile(),
				false,
				false);

			// A response with no Value gives null rather than throwing.
			return result.Value?.Logfile;
		}

		/// <summary>
		/// Builds one page of log items across all servers in param.NetgroupIDs, so the total count
		/// and the page content are both merged results.
		/// </summary>
		public PagedDataResult<ServerLogItem> GetLogItems(GetLogsParam param)
		{
			var result = new PagedDataResult<ServerLogItem> { PayLoad = new List<ServerLogItem>() };

			var taskParams = new List<TaskParam<ILogWcfController, int>>();
			// Each server entry carries its own netgroup ids, while the date range and read filter
			// are shared by all servers.
			foreach (var server in param.NetgroupIDs)
			{
				// The lambda captures the per-iteration loop variable, so each task queries its
				// own server's netgroups.
				var taskParam = new TaskParam<ILogWcfController, int>
				{
					Server = server.ServerName,
					Action = s => s.GetLogItemsCount(new GetPagedLogItemsParam
					{
						NetgroupIds = server.IDs,
						From = param.DateFrom,
						To = param.DateTo,
						HideRead = param.HideRead
					})
				};

				taskParams.Add(taskParam);
			}

			var tasks = RequestManager.Service.Execute(taskParams);

			// Each server name must come back once; a repeated name would make Dictionary.Add
			// throw.
			var serverLogsCount = new Dictionary<string, int>();
			foreach (var task in tasks)
			{
				serverLogsCount.Add(task.Server, task.Value);
			}

			IDictionary<string, DbPaging> paging;
			// GetPaging turns the per-server counts and the page index and size into the total
			// count and a per-server Offset and Limit map.
			result.TotalCount = GetPaging(serverLogsCount, param.PageIndex, param.PageSize, out paging);

			var taskParams1 = new List<TaskParam<ILogWcfController, List<LogItem>>>();
			foreach (var server in param.NetgroupIDs)
			{
				// A server missing from the map or given a zero limit adds nothing to this page,
				// so no fetch is sent to it.
				if (!paging.ContainsKey(server.ServerName) || paging[server.ServerName].Limit == 0)
				{
					continue;
				}

				// The slice is read into a local before the lambda is built, so the fetch uses
				// this server's offset and limit.
				var limit = paging[server.ServerName];
				// The second request repeats the same filter as the count request, so the offsets
				// refer to the same set of rows that was counted.
				var taskParam = new TaskParam<ILogWcfController, List<LogItem>>
				{
					Server = server.ServerName,
					Action = s => s.GetPagedLogItems(
						new GetPagedLogItemsParam
						{
							NetgroupIds = server.IDs,
							From = param.DateFrom,
							To = param.DateTo,
							HideRead = param.HideRead
						}, limit.Offset, limit.Limit)
				};

				taskParams1.Add(taskParam);
			}

			var tasks1 = RequestManager.Service.Execute(taskParams1);

			// Items are appended task by task, so the page holds each server's slice in turn, not
			// one list sorted by date across all servers.
			foreach (var task in tasks1)
			{
				foreach (var serverLogItem in task.Value)
				{
					var serverLog = new ServerLogItem
					{
						ServerName = task.Server,
						ID = serverLogItem.LogId,
						MachineName = serverLogItem.MachineName,
						LogType = serverLogItem.LogType,
						Message = serverLogItem.Message,
						Source = serverLogItem.Source,
						State = serverLogItem.State,
						Date = serverLogItem.Date,
						IsRead = serverLogItem.IsRead,
						Tenant = TenantItem.Convert(serverLogItem.Tenant, task.Server)
					};

					result.PayLoad.Add(serverLog);
				}
			}

			return result;
		}

		/// <summary>
		/// Same two-pass paging as GetLogItems, but for report items filtered by the converted
		/// report parameter.
		/// </summary>
		public PagedDataResult<ReportItem> GetReportItems(IDsParam netgroupIDs, GetReportItemsParam param)
		{
			var result = new PagedDataResult<ReportItem> { PayLoad = new List<ReportItem>() };

			var taskParams = new List<TaskParam<ILogWcfController, int>>();
			foreach (var server in netgroupIDs)
			{
				var taskParam = new TaskParam<ILogWcfController, int>
				{
					Server = server.ServerName,
					Action = s => s.GetPagedReportItemsCount(new GetPagedReportItemsParam
					{
						NetgroupIds = server.IDs,
						Param = param.Convert()
					})
				};
				taskParams.Add(taskParam);
			}

			var reportsCount = new Dictionary<string, int>();

			var tasks = RequestManager.Service.Execute(taskParams);

			foreach (var task in tasks)
			{
				var count = task.Value;
				reportsCount.Add(task.Server, count);
			}

			IDictionary<string, DbPaging> paging;
			// As in GetLogItems, the total is the combined count across servers, and the map holds
			// each server's share of the requested page.
			result.TotalCount = GetPaging(reportsCount, param.PageIndex, param.PageSize, out paging);

			var taskParams1 = new List<TaskParam<ILogWcfController, List<Server.Infrastructure.Contracts.Log.ReportItem>>>();
			foreach (var server in netgroupIDs)
			{
				if (!paging.ContainsKey(server.ServerName) || paging[server.ServerName].Limit == 0)
				{
					continue;
				}

				var limit = paging[server.ServerName];
				var taskParam = new TaskParam<ILogWcfController, List<Server.Infrastructure.Contracts.Log.ReportItem>>
				{
					Server = server.ServerName,
					Action = s => s.GetPagedReportItems(
						new GetPagedReportItemsParam
						{
							NetgroupIds = server.IDs,
							Param = param.Convert()
						},
						limit.Offset, limit.Limit)
				};

				taskParams1.Add(taskParam);
			}

			var tasks1 = RequestManager.Service.Execute(taskParams1);

			foreach (var task in tasks1)
			{
				foreach (var responseItem in task.Value)
				{
					var requestItem = new ReportItem
					{
						ServerName = task.Server,
						ID = responseItem.Id,
						MachineName = responseItem.MachineName,
						NetgroupId = responseItem.NetgroupId,
						Sender = (TabReport.Sender)responseItem.Sender,
						State = (TabReport.State)responseItem.State,
						ArchiveName = responseItem.ArchiveName,
						QuarFile = responseItem.QuarFile,
						Error = (TabReport.Error)responseItem.Error,
						ExtendedData = responseItem.ExtendedData,
						IsReportRead = responseItem.IsReportRead,
						IsDependent = responseItem.IsDependent,
						FileName = responseItem.FileName,
						HasChildren = responseItem.HasChildren,
						VirusName = responseItem.VirusName,
						Date = responseItem.Date,
						UserName = responseItem.UserName,
						SpamLevel = (TabReport.SpamLevel?)responseItem.SpamLevel,
						EmailSenderAddress = responseItem.EmailSenderAddress,
						Tenant = TenantItem.Convert(responseItem.Tenant, task.Server),
						Comment = CommentItem.Convert(responseItem.CommentItem),
						IsUnifiedReport = responseItem.IsUnifiedReport,
						IsQuarFilePresentOnMms = responseItem.IsQuarFilePresentOnMms
					};

					result.PayLoad.Add(requestItem);
				}
			}

			return result;
		}

		/// <param name="param">ReportIDs</param>
		/// <returns>List of report items</returns>
		public List<ReportItem> GetReportItems(IDsParam param)
		{
			var tasks = new List<TaskParam<ILogWcfController, List<Server.Infrastructure.Contracts.Log.ReportItem>>>();

			foreach (var serverInfo in param.IDs)
			{
				var reportIds = serverInfo.IDs;
				var taskParam = new TaskParam<ILogWcfController, List<Server.Infrastructure.Contracts.Log.ReportItem>>
				{
					Server = serverInfo.ServerName,
					Action = s => s.GetReportItems(reportIds)
				};

				tasks.Add(taskParam);
			}

			var responses = RequestManager.Service.Execute(tasks);

			var results = new List<ReportItem>();
			foreach (var response in responses)
			{
				foreach (var responseItem in response.Value)
				{
					var requestItem = new ReportItem
					{
						MachineName = responseItem.MachineName,
						Date = responseItem.Date,
						FileName = responseItem.FileName,
						VirusName = responseItem.VirusName,
						Sender = (TabReport.Sender)responseItem.Sender.Value,
						State = (TabReport.State)responseItem.State.Value,
						Error = (TabReport.Error)responseItem.Error.Value,
						ArchiveName = responseItem.ArchiveName,
						UserName = responseItem.UserName,
						ExtendedData = responseItem.ExtendedData,
						ID = responseItem.Id,
						ParentReportID = responseItem.ParentReportId,
						IsReportRead = responseItem.IsReportRead,
						QuarFile = responseItem.QuarFile,
						ServerName = response.Server,
						Comment = CommentItem.Convert(responseItem.CommentItem)
					};

					// The alias starts out equal to the machine name.
					requestItem.MachineNameAlias = requestItem.MachineName;
					results.Add(requestItem);
				}
			}

			return results;
		}

		/// <summary>
		/// Return list of report Ids (from all servers)  grouped by senders according IncidentSource group
		/// </summary>
		public List<GetReportItemsPerIncidentSourceResult> GetReportIncidentSourceInfo(GetReportIncidentSourceInfoParam param)
		{
			var tasks = new List<TaskParam<ILogWcfController, List<ReportIncidentSourceInfo>>>();
			foreach (var serverInfo in param.Ids)
			{
				var task = new TaskParam<ILogWcfController, List<ReportIncidentSourceInfo>>
				{
					Action = s => s.GetReportIncidentSourceInfo(new Server.Infrastructure.Contracts.Log.GetReportIncidentSourceInfoParam
					{
						Limit = param.Limit,
						From = param.From,
						To = param.To,
						NetgroupIds = serverInfo.IDs.ToArray()
					}),
					Server = serverInfo.ServerName
				};

				tasks.Add(task);
			}

			var response = RequestManager.Service.Execute(tasks);

			var result = new List<GetReportItemsPerIncidentSourceResult>();

			// One list per group; it is reused for each server and emptied after that server's
			// results are emitted.
			var reportIdsGroupedBySender = new Dictionary<ReportSenderGroup, List<int>>
			{
				[ReportSenderGroup.InfoAndErrors] = new List<int>(),
				[ReportSenderGroup.Virus] = new List<int>(),
				[ReportSenderGroup.Quarantine] = new List<int>(),
				[ReportSenderGroup.Web] = new List<int>(),
				[ReportSenderGroup.Mail] = new List<int>(),
				[ReportSenderGroup.Bmm] = new List<int>(),
				[ReportSenderGroup.Firewall] = new List<int>(),
				[ReportSenderGroup.PolicyManager] = new List<int>(),
				[ReportSenderGroup.BankGuard] = new List<int>()
			};

			foreach (var taskResult in response)
			{
				foreach (var item in taskResult.Value)
				{
					var reportId = item.ReportId;
					var sender = (TabReport.Sender)item.Sender;
					var state = (TabReport.State)item.State;

					// The checks run in this order, and a report goes to the first group it
					// matches. For example, a report that passes both the virus and the web checks
					// counts only as Virus. A report matching no check is left out.
					if (sender.IsInfoAndError(sender.IsExchange()))
					{
						reportIdsGroupedBySender[ReportSenderGroup.InfoAndErrors].Add(reportId);
					}
					else if (sender.IsVirus(state))
					{
						reportIdsGroupedBySender[ReportSenderGroup.Virus].Add(reportId);
					}
					else if (ReportSenderExtension.IsQuarantine(sender, state))
					{
						reportIdsGroupedBySender[ReportSenderGroup.Quarantine].Add(reportId);
					}
					else if (sender.IsWeb())
					{
						reportIdsGroupedBySender[ReportSenderGroup.Web].Add(reportId);
					}
					else if (sender.IsMail())
					{
						reportIdsGroupedBySender[ReportSenderGroup.Mail].Add(reportId);
					}
					else if (sender.IsBehaviorBlocker())
					{
						reportIdsGroupedBySender[ReportSenderGroup.Bmm].Add(reportId);
					}
					else if (sender.IsFirewall())
					{
						reportIdsGroupedBySender[ReportSenderGroup.Firewall].Add(reportId);
					}
					else if (sender.IsPolicyManager())
					{
						reportIdsGroupedBySender[ReportSenderGroup.PolicyManager].Add(reportId);
					}
					else if (sender.IsBankGuard())
					{
						reportIdsGroupedBySender[ReportSenderGroup.BankGuard].Add(reportId);
					}
				}

				// Emitted per server: a server whose reports fall into Virus and Web gives two
				// entries, each carrying that server's name and only that group's ids. Empty
				// groups produce no entry.
				foreach (var reportIdsGroup in reportIdsGroupedBySender)
				{
					if (reportIdsGroup.Value.Count > 0)
					{
						result.Add(new GetReportItemsPerIncidentSourceResult
						{
							Sender = reportIdsGroup.Key,
							Ids = new IDsParam(taskResult.Server, reportIdsGroup.Value)
						});
					}
					// Emptied before the next server, so its ids do not pile up on top of this
					// server's.
					reportIdsGroup.Value.Clear();
				}
			}

			return result;
		}

		/// <summary>
		/// Sends each server the ids that belong to it; nothing is returned.
		/// </summary>
		public void DeleteReports(IDsParam reportIDs)
		{
			var taskParams = new List<TaskParam<ILogWcfController>>();

			foreach (var server in reportIDs)
			{
				taskParams.Add(new TaskParam<ILogWcfController>
				{
					Server = server.ServerName,
					Action = s =>
					{
						s.DeleteReports(server.IDs);
						return;
					}
				});
			}

			RequestManager.Service.Execute(taskParams);
		}

		/// <summary>
		/// The enum state is sent as its int value along with the server's report ids.
		/// </summary>
		public void SetState(IDsParam param, TabReport.State state)
		{
			var taskParams = new List<TaskParam<ILogWcfController>>();

			foreach (var server in param)
			{
				taskParams.Add(new TaskParam<ILogWcfController>
				{
					Server = server.ServerName,
					Action = s =>
					{
						s.SetReportState(new SetReportStateParam
						{
							ReportIds = server.IDs,
							State = (int)state
						});
						return;
					}
				});
			}

			RequestManager.Service.Execute(taskParams);
		}

		/// <summary>
		/// Needs at least one id entry, since index 0 picks the server. Every id in IdParams goes
		/// in the one request to that server, with the same comment.
		/// </summary>
		public void EditComments(EditCommentsParam param)
		{
			var taskParam = new TaskParam<ILogWcfController>
			{
				Server = param.IdParams[0].ServerName,
				Action = s =>
				{
					s.EditComments(new Server.Infrastructure.Contracts.Log.EditCommentsParam
					{
						Ids = param.IdParams.Select(x => x.ID).ToList(),
						Comment = param.Comment
					});
				}
			};

			RequestManager.Service.Execute(new[] { taskParam });
		}

		/// <summary>
		/// Asks the report's server for that report's comment history.
		/// </summary>
		public List<CommentItem> GetCommentHistory(IDParam reportId)
		{
			var taskParam = new TaskParam<ILogWcfController, List<Server.Infrastructure.Contracts.Log.CommentItem>>
			{
				Server = reportId.ServerName,
				Action = s => { return s.GetCommentHistory(reportId.ID); }
			};

			// Only one task is sent, so index 0 is its response. Each contract comment is
			// converted through the CommentItem.Convert method group.
			return RequestManager.Service.Execute(new[] { taskParam })[0].Value.Select(CommentItem.Convert).ToList();
		}

		/// <summary>
		/// Sets the read flag on server log entries, grouped by server.
		/// </summary>
		public void MarkLogAsRead(IDsParam ids, bool read)
		{
			var taskParams = new List<TaskParam<ILogWcfController>>();

			foreach (var idParam in ids)
			{
				taskParams.Add(new TaskParam<ILogWcfController>
				{
					Server = idParam.ServerName,
					Action = s =>
					{
						s.MarkLogAsRead(new MarkLogAsReadParam
						{
							LogIds = idParam.IDs,
							Read = read
						});
						return;
					}
				});
			}

			RequestManager.Service.Execute(taskParams);
		}

		/// <summary>
		/// Same as MarkLogAsRead but for report ids.
		/// </summary>
		public void MarkReportAsRead(IDsParam ids, bool read)
		{
			var taskParams = new List<TaskParam<ILogWcfController>>();

			foreach (var idParam in ids)
			{
				taskParams.Add(new TaskParam<ILogWcfController>
				{
					Server = idParam.ServerName,
					Action = s =>
					{
						s.MarkReportAsRead(new MarkReportAsReadParam
						{
							ReportIds = idParam.IDs,
							Read = read
						});
						return;
					}
				});
			}

			RequestManager.Service.Execute(taskParams);
		}

		/// <summary>
		/// Gathers export rows for the given report ids from each server and tags each row with its
		/// server name.
		/// </summary>
		public List<ExportReportItem> ExportReportItems(IDsParam param)
		{
			var taskParams = new List<TaskParam<ILogWcfController, List<Server.Infrastructure.Contracts.Log.ExportReportItem>>>();

			foreach (var server in param)
			{
				taskParams.Add(new TaskParam<ILogWcfController, List<Server.Infrastructure.Contracts.Log.ExportReportItem>>
				{
					Server = server.ServerName,
					Action = s => s.ExportReportItems(server.IDs)
				});
			}

			var tasks = RequestManager.Service.Execute(taskParams);

			var result = new List<ExportReportItem>();
			foreach (var task in tasks)
			{
				foreach (var responseItem in task.Value)
				{
					var requestItem = new ExportReportItem
					{
						MachineName = responseItem.MachineName,
						Date = responseItem.Date,
						FileName = responseItem.FileName,
						VirusName = responseItem.VirusName,
						Sender = (TabReport.Sender?)responseItem.Sender,
						State = (TabReport.State?)responseItem.State,
						Error = (TabReport.Error?)responseItem.Error,
						ArchiveName = responseItem.ArchiveName,
						UserName = responseItem.UserName,
						ServerName = task.Server,
						EmailSenderAddress = responseItem.EmailSenderAddress,
						SpamLevel = responseItem.SpamLevel,
						CommentItem = CommentItem.Convert(responseItem.CommentItem)
					};

					result.Add(requestItem);
				}
			}

			return result;
		}

		/// <summary>
		/// Fetches the child reports of the given parents, server by server.
		/// </summary>
		public List<ReportItem> LoadChildren(IDsParam param)
		{
			var taskParams = new List<TaskParam<ILogWcfController, LoadChildrenResult>>();

			foreach (var dsParamElem in param)
			{
				var taskParam = new TaskParam<ILogWcfController, LoadChildrenResult>
				{
					Server = dsParamElem.ServerName,
					Action = s => s.LoadChildren(dsParamElem.IDs)
				};

				taskParams.Add(taskParam);
			}

			var tasks = RequestManager.Service.Execute(taskParams);

			var results = new List<ReportItem>();
			foreach (var task in tasks)
			{
				// Items come from the result's ReportItems list. Sender, State and Error are read
				// through .Value, so a child without them throws.
				foreach (var responseItem in task.Value.ReportItems)
				{
					// No comment is copied here, unlike GetReportItems; IsUnifiedReport is set
					// instead.
					var requestItem = new ReportItem
					{
						MachineName = responseItem.MachineName,
						Date = responseItem.Date,
						FileName = responseItem.FileName,
						VirusName = responseItem.VirusName,
						Sender = (TabReport.Sender)responseItem.Sender.Value,
						State = (TabReport.State)responseItem.State.Value,
						Error = (TabReport.Error)responseItem.Error.Value,
						ArchiveName = responseItem.ArchiveName,
						UserName = responseItem.UserName,
						ExtendedData = responseItem.ExtendedData,
						ID = responseItem.Id,
						ParentReportID = responseItem.ParentReportId,
						IsReportRead = responseItem.IsReportRead,
						QuarFile = responseItem.QuarFile,
						ServerName = task.Server,
						IsUnifiedReport = responseItem.IsUnifiedReport
					};

					results.Add(requestItem);
				}
			}

			return results;
		}

		#region Server Log

		/// <summary>
		/// Removes server log entries by id, sending each server only its own ids.
		/// </summary>
		public void DeleteServerLogsByIDs(IDsParam param)
		{
			var taskParams = new List<TaskParam<ILogWcfController>>();

			foreach (var server in param)
			{
				var taskParam = new TaskParam<ILogWcfController>
				{
					Server = server.ServerName,
					Action = s =>
					{
						s.DeleteServerLogs(server.IDs);
						return;
					}
				};

				taskParams.Add(taskParam);
			}

			RequestManager.Service.Execute(taskParams);
		}

		/// <summary>
		/// Exports log entries from the one named server. The two flags passed here are true, where
		/// GetServerStatusLogFile passes false.
		/// </summary>
		public List<ServerLogItem> ExportServerLogItems(ExportServerLogParam param)
		{
			var task = RequestManager.Service.Execute<ILogWcfController, List<LogItem>>(param.ServerName, s => s.ExportServerLogItems(param.IDs), true, true);

			var result = new List<ServerLogItem>();
			foreach (var responseItem in task.Value)
			{
				// Only machine, date, type and message are copied. Server name, id, source, state,
				// read flag and tenant are left at their defaults.
				var requestItem = new ServerLogItem
				{
					MachineName = responseItem.MachineName,
					Date = responseItem.Date,
					LogType = responseItem.LogType,
					Message = responseItem.Message
				};

				result.Add(requestItem);
			}

			return result;
		}

		#endregion Server Log
	}
}
