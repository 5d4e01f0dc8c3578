/*
 * Sends job commands to servers through RequestManager.Service, which is the only state the
 * methods share: aborting, adding, enabling, restarting, updating and deleting backup, restore and
 * scan jobs, plus quarantine, cure, file-delete and keyboard-block actions on report IDs.
 * Multi-server methods take an IDsParam whose elements each pair a server name with IDs, build one
 * task per element, and pass the whole list to Execute in a single call. Single-server methods
 * call the generic Execute overload with a server name, a lambda and two true arguments. Readers
 * flatten the per-server answers into one list of local items. The methods do not depend on each
 * other's call order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Job;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Jobs;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Server;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using static Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models.TabBackupjob;
using JobItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.JobItem;
using AddBackupJobParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AddBackupJobParam;
using AddScanJobsParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.AddScanJobsParam;
using BackupItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.BackupItem;
using EnableJobParam = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.EnableJobParam;
using ScanJobLogItem = Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.ScanJobLogItem;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Jobs
{
    using Server = Dalnolio.AntiVirus.Business.Admin.Server;

    /// <summary>
    /// Each method turns its input into one WCF task per server, or one direct call for
    /// single-server operations, and passes it to RequestManager.Service.Execute. Items read back
    /// are converted together with the name of the server they came from.
    /// </summary>
    public sealed class JobRequests : MmsRequestClient
    {
        /// <summary>
        /// Holds no state of its own. The RequestManager goes to the MmsRequestClient base, and
        /// every method below reaches the service through the RequestManager member it inherits.
        /// </summary>
        public JobRequests( RequestManager requestManager )
            : base( requestManager )
        {}

        /// <summary>
        /// Each IDsParam element gives one task aimed at its ServerName. Here p.IDs goes to
        /// AbortBackupJob as it is, while the scan-job methods further down convert their IDs with
        /// ToArray.
        /// </summary>
        public void AbortBackupJob( IDsParam param )
        {
            // ToList builds every task before Execute is called. Each Action captures its own
            // element p and runs only when Execute invokes it.
            var tasks = param.Select( p => new TaskParam<IJobWcfController>
                                           {
                                               Server = p.ServerName,
                                               Action = s => s.AbortBackupJob( p.IDs )
                                           } ).ToList();
            // Execute receives the whole list in one call. Nothing is read back, so per-server
            // answers are discarded here.
            RequestManager.Service.Execute( tasks );
        }

        /// <summary>
        /// Same shape as AbortBackupJob: elem.IDs is passed unconverted, to the plural
        /// AbortRestoreJobs contract method. An IDsParam with three servers yields three tasks.
        /// </summary>
        public void AbortRestoreJob(IDsParam ids)
        {
            var tasks = ids.Select(elem => new TaskParam<IJobWcfController>
                                           {
                                               Server = elem.ServerName,
                                               Action = s => s.AbortRestoreJobs(elem.IDs)
                                           }).ToList();
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Builds the list with foreach rather than Select. The loop variable p is scoped to each
        /// iteration in C#, so each lambda still captures its own element.
        /// </summary>
        public void AbortScanJobs( IDsParam param )
        {
            var tasks = new List<TaskParam<IJobWcfController>>();
            // Each element contributes its server name and its ID collection. Two elements naming
            // the same server would produce two separate tasks for it.
            foreach ( IDsParamElem p in param )
            {
                // ToArray runs inside the Action. The array is built from p.IDs when Execute
                // invokes the task, not when it is added here.
                tasks.Add( new TaskParam<IJobWcfController>
                           {
                               Server = p.ServerName,
                               Action = s => s.AbortScanJobs( p.IDs.ToArray() )
                           } );
            }
            // The task count equals the number of elements in param. An empty param gives an empty
            // list.
            RequestManager.Service.Execute( tasks );
        }

        /// <summary>
        /// Sends one backup-job definition to several netgroups. The local parameter types are
        /// mapped field by field onto the contract's BackupJobItem.
        /// </summary>
        public void AddBackupJob(AddBackupJobParam param)
        {
            // The file list is built once, and the same list instance goes into every netgroup's
            // request.
            var files = new List< BackupFile >();
            // Each entry's Type enum is cast to int for the contract, and FileName is copied
            // unchanged. Two entries give a two-element files list, and that list is shared by
            // every task.
            foreach ( BackupFileEntry file in param.BackupJob.Files )
            {
                // The order of files matches the order of param.BackupJob.Files.
                files.Add( new BackupFile { Type = (int)file.Type , FileName = file.FileName } );
            }
            // NetgroupIDs gives one task per entry. With two entries on the same server, that
            // server receives two AddBackupJob calls with different Id values and otherwise
            // identical BackupJob content.
            var tasks = new List<TaskParam<IJobWcfController>>();
            // One task per target netgroup. Id is that netgroup's ID, while BackupJob.Id stays the
            // definition's own ID. Enum fields are cast to int for the contract, and the nullable
            // casts (Options, Param, Result, GroupType) pass null through. The full-backup fields
            // map to ScheduleWeekDays, ScheduledTime and ScheduleType. The partial ones map to
            // ScheduleWeekDaysDifferential, ScheduledTimeDifferential and ScheduleTypePartial.
            foreach (IDParam p in param.NetgroupIDs)
            {
                // The contract object is built inside the Action, so param.BackupJob is read when
                // the task runs, not when it is queued.
                tasks.Add(new TaskParam<IJobWcfController>
                {
                    Server = p.ServerName,
                    Action = s => s.AddBackupJob(new Server.Infrastructure.Contracts.Jobs.AddBackupJobParam
                    {
                        Id = p.ID,
                        BackupJob = new BackupJobItem
                        {
                            Id =  param.BackupJob.ID,
                            ServerName = param.BackupJob.ServerName,
                            NetgroupId = param.BackupJob.NetgroupId,
                            GroupJobId = param.BackupJob.GroupJobID,
                            DbId = param.BackupJob.DbId,
                            TimeStampBackupReady = param.BackupJob.TimeStampBackupReady,
                            State = (int)param.BackupJob.State,
                            BackupType = (int)param.BackupJob.BackupType,
                            ArchivePath = param.BackupJob.ArchivePath,
                            ArchiveName = param.BackupJob.ArchiveName,
                            Options = (int?)param.BackupJob.Options,
                            ExcludeOptions = (int)param.BackupJob.ExcludeOptions,
                            ScheduleWeekDays = (int)param.BackupJob.FullBackupWeekdays,
                            ScheduleWeekDaysDifferential = (int)param.BackupJob.PartialBackupWeekdays,
                            ScheduleType = (int)param.BackupJob.ScheduleTypeFullBackup,
                            DoNotRunOnBattery = param.BackupJob.DoNotRunOnBatteryFullBackup,
                            ScheduleTypePartial = (int)param.BackupJob.ScheduleTypePartialBackup,
                            ScheduledTime = param.BackupJob.FullScheduledTime,
                            ScheduledTimeDifferential = param.BackupJob.PartialScheduledTime,
                            Param = (int?)param.BackupJob.Param,
                            Result = (int?)param.BackupJob.Result,
                            Name = param.BackupJob.JobName,
                            HasDetails = param.BackupJob.HasDetails,
                            IsGroupJob = param.BackupJob.IsGroupJob,
                            GroupName = param.BackupJob.GroupName,
                            GroupType = (int?)param.BackupJob.GroupType,
                            Files = files
                        }
                    })
                });
            }
            // All netgroup tasks go to Execute together. No result is collected.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Key picks the server and the single netgroup ID, and Value carries the restore settings,
        /// converted through its own Convert.
        /// </summary>
        public List<RestoreJobItem> AddRestoreJob(ItemPair<IDParam, AddRestoreJobParam> param)
        {
            // Single-server call. The one netgroup ID is wrapped in an array for the contract, and
            // every returned job is tagged with result.Server.
            TaskResult<List<RestoreJob>> result = RequestManager.Service.Execute<IJobWcfController, List<RestoreJob>>(param.Key.ServerName, s => s.AddRestoreJob(new[] { param.Key.ID }, param.Value.Convert()), true, true);
            // The returned jobs keep the server's order. Each one is tagged with result.Server, so
            // the list holds only jobs from the one answering server.
            return result.Value.Select(job => RestoreJobItem.Convert(job, result.Server)).ToList();
        }

        /// <summary>
        /// Creates one scan job for several netgroups. The credential conversion happens once,
        /// before any task exists.
        /// </summary>
        public void AddScanJobs( AddScanJobsParam param )
        {
            // Credentials are converted once here, before the per-netgroup loop, so every target
            // netgroup receives the same converted values. A null or empty user name or password
            // skips conversion and is sent as it is.
            JobItem job = new JobItem( param.Job );
            // User name and password are checked separately. A job with a user name but an empty
            // password converts only the user name and leaves the password empty.
            if ( !String.IsNullOrEmpty( job.UserContextUserName ) )
                // legacy convert
                job.UserContextUserName = RequestManager.LegacyRequests.Convert( job.UserContextUserName , true );
            // The same Convert call, with the same true argument, is applied to the password when
            // it is not null or empty.
            if ( !String.IsNullOrEmpty( job.UserContextPassword ) )
                // legacy convert
                job.UserContextPassword = RequestManager.LegacyRequests.Convert( job.UserContextPassword , true );
            // Tasks are built after both conversions, so no task can see unconverted credentials.
            var tasks = new List<TaskParam<IJobWcfController>>();
            // Each netgroup ID entry gives one task on its own server, with Id set to that
            // netgroup's ID.
            foreach ( var p in param.NetgroupIDs )
            {
                // job.Convert() sits inside the Action, so it runs once per task and sees the
                // credentials already converted above.
                tasks.Add( new TaskParam<IJobWcfController>
                           {
                               Server = p.ServerName,
                               Action = s => s.AddScanJobs( new Server.Infrastructure.Contracts.Jobs.AddScanJobsParam
                                                            {
                                                                Id = p.ID ,
                                                                ScanJobItem = job.Convert() 
                                                            } )
                           } );
            }
            // One Execute call for all netgroups. Nothing is read back.
            RequestManager.Service.Execute( tasks );
        }

        /// <summary>
        /// Despite the parameter name, the IDs are simply forwarded per server to BlockKeyboards as
        /// arrays. The meaning of those IDs belongs to the server side.
        /// </summary>
        public void BlockKeyboards( IDsParam reportIDs )
        {
            // The task list is filled in a loop, one task per IDsParam element.
            var tasks = new List<TaskParam<IJobWcfController>>();
            foreach ( IDsParamElem p in reportIDs )
            {
                tasks.Add( new TaskParam<IJobWcfController>
                           {
                               Server = p.ServerName,
                               Action = s => s.BlockKeyboards( p.IDs.ToArray() )
                           } );
            }
            // Fire-and-forget from this method's view. No result values exist for this task type.
            RequestManager.Service.Execute( tasks );
        }

        /// <summary>
        /// Asks each server whether its IDs include any close-gap AV clients, then combines the
        /// answers into one bool.
        /// </summary>
        public bool ContainsCloseGapAvClients( IDsParam param )
        {
            // Each element yields a bool-returning task that sends its IDs as an array.
            List<TaskParam<IJobWcfController , bool>> tasks = param.Select( p => new TaskParam<IJobWcfController , bool>( )
                                                                                 {
                                                                                     Server = p.ServerName ,
                                                                                     Action = s => s.ContainsCloseGapAvClients( p.IDs.ToArray( ) )
                                                                                 } ).ToList( );
            // Any over all server answers: one server reporting true makes the result true. It is
            // false only when no answer is true.
            return RequestManager.Service.Execute( tasks ).Any( taskResult => taskResult.Value );
        }

        /// <summary>
        /// Sends each server its own report IDs for the combined cure-and-move-back action. The IDs
        /// are converted to an array when the task runs.
        /// </summary>
        public void CureAndMoveBackFromQuarantine( IDsParam reportIds )
        {
            // One task per element. Elements keep their own server name.
            List<TaskParam<IJobWcfController>> tasks = reportIds.Select( elem => new TaskParam<IJobWcfController>
                                                                                  {
                                                                                      Server = elem.ServerName ,
                                                                                      Action = s => s.CureAndMoveBackFromQuarantine( elem.IDs.ToArray( ) )
                                                                                  } ).ToList( );
            // All servers are contacted through one Execute call.
            RequestManager.Service.Execute( tasks );
        }

        /// <summary>
        /// Per-server report IDs go to CureVirus as arrays. As with the other report actions,
        /// nothing is returned to the caller.
        /// </summary>
        public void CureVirus(IDsParam reportIds)
        {
            // Select with ToList fixes the task list before Execute runs it.
            List<TaskParam<IJobWcfController>> tasks = reportIds.Select(elem => new TaskParam<IJobWcfController>
                                                                                {
                                                                                    Server = elem.ServerName,
                                                                                    Action = s => s.CureVirus(elem.IDs.ToArray())
                                                                                }).ToList();
            // The whole batch is executed at once.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Deletes backup job definitions on each server, then removes the backup files those
        /// servers report back, as two stages.
        /// </summary>
        public void DeleteBackupJobDefinitions( IDsParam param )
        {
            // These tasks return List<String>, unlike the void tasks of the other delete methods,
            // because the second stage needs the file names.
            List<TaskParam<IJobWcfController , List<String>>> tasks = new List<TaskParam<IJobWcfController , List<String>>>( );
            // One task per element, passing p.IDs unchanged.
            foreach ( IDsParamElem p in param )
            {
                tasks.Add( new TaskParam<IJobWcfController , List<String>>
                           {
                               Server = p.ServerName ,
                               Action = s => s.DeleteBackupJobDefinitions( p.IDs )
                           } );
            }

            // Second phase, run only after the definition deletes above have returned. Each
            // server's reply lists backup files, and those files are deleted on that same server
            // through its server controller. A null or empty list skips that server. If server A
            // answers with one file name and server B with an empty list, only A gets a DeleteFile
            // call.
            foreach ( var taskResult in
                RequestManager.Service.Execute( tasks ).Where( taskResult =>
                                                               {
                                                                   // Value is the file-name list returned by one
                                                                   // server's DeleteBackupJobDefinitions.
                                                                   List<String> value = taskResult.Value;
                                                                   // A null reply is filtered out, so no DeleteFile
                                                                   // call goes to that server.
                                                                   if ( value == null ) return false;
                                                                   // An empty list is also filtered out. Only servers
                                                                   // with at least one name pass.
                                                                   return value.Any( );
                                                               } ))
            {
                // One DeleteFile call per server that returned files, issued from inside the loop
                // rather than as one batch. The file names go through unchanged, marked as
                // DeleteFileType.BackupFile.
                RequestManager.Service.Execute<IServerWcfController>( taskResult.Server , 
                                s => s.DeleteFile( new DeleteFileParam
                                                 {
                                                     Files = taskResult.Value,
                                                     Type = DeleteFileType.BackupFile
                                                 } ) , true , true );
            }
              
        }

        /// <summary>
        /// Per-server report IDs are forwarded as arrays to DeleteFileFromQuarantine. Unlike
        /// DeleteBackupJobDefinitions, no file list comes back and there is no second stage.
        /// </summary>
        public void DeleteFileFromQuarantine( IDsParam reportIds )
        {
            // One task per IDsParam element.
            List<TaskParam<IJobWcfController>> tasks = reportIds.Select( elem => new TaskParam<IJobWcfController>
                                                                                   {
                                                                                       Server = elem.ServerName ,
                                                                                       Action = s => s.DeleteFileFromQuarantine( elem.IDs.ToArray( ) )
                                                                                   } ).ToList( );
            // Executes all quarantine deletions together.
            RequestManager.Service.Execute( tasks );
        }

        /// <summary>
        /// Forwards per-server report IDs, as arrays, to the job controller's DeleteFiles.
        /// </summary>
        public void DeleteFiles(IDsParam reportIds)
        {
            // Built with Select and ToList, like the other report actions.
            List<TaskParam<IJobWcfController>> tasks = reportIds.Select(elem => new TaskParam<IJobWcfController>
                                                                                {
                                                                                    Server = elem.ServerName,
                                                                                    Action = s => s.DeleteFiles(elem.IDs.ToArray())
                                                                                }).ToList();
            // The whole list goes to Execute at once.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// The IDs, named restoreJobIDs here, go as arrays to each server's DeleteHiddenItem.
        /// </summary>
        public void DeleteHiddenItem(IDsParam restoreJobIDs)
        {
            // One task per element.
            List<TaskParam<IJobWcfController>> tasks = restoreJobIDs.Select(p => new TaskParam<IJobWcfController>
                                                                                  {
                                                                                      Server = p.ServerName,
                                                                                      Action = s => s.DeleteHiddenItem(p.IDs.ToArray())
                                                                                  }).ToList();
            // Single Execute over all tasks.
            RequestManager.Service.Execute (tasks);
        }

        /// <summary>
        /// The singular method name forwards to the plural DeleteRestoreJobItems. All of one
        /// element's IDs go in one array.
        /// </summary>
        public void DeleteRestoreJobItem(IDsParam ids)
        {
            // One task per element, keyed by elem.ServerName.
            List<TaskParam<IJobWcfController>> tasks = ids.Select(elem => new TaskParam<IJobWcfController>
                                                                          {
                                                                              Server = elem.ServerName,
                                                                              Action = s => s.DeleteRestoreJobItems(elem.IDs.ToArray())
                                                                          }).ToList();
            // All deletions are executed as one batch.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Same per-server pattern for scan job log IDs, built with a foreach loop.
        /// </summary>
        public void DeleteScanJobLogs(IDsParam param)
        {
            // An empty param leaves this list empty.
            var tasks = new List<TaskParam<IJobWcfController>>();
            // Each element's IDs become one task.
            foreach (IDsParamElem p in param)
            {
                // ToArray is deferred into the Action, as in AbortScanJobs.
                tasks.Add(new TaskParam<IJobWcfController>
                          {
                              Server = p.ServerName,
                              Action = s => s.DeleteScanJobLogs(p.IDs.ToArray())
                          });
            }
            // Executes all log deletions together.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Deletes scan jobs per server, with each element's IDs converted to an array.
        /// </summary>
        public void DeleteScanJobs(IDsParam ids)
        {
            // Select and ToList fix the tasks before execution.
            List<TaskParam<IJobWcfController>> tasks = ids.Select(elem => new TaskParam<IJobWcfController>
                                                                          {
                                                                              Server = elem.ServerName,
                                                                              Action = s => s.DeleteScanJobs(elem.IDs.ToArray())
                                                                          }).ToList();
            // One Execute for all servers.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Enables or disables one backup job on the server named by param.IDParam. A false Enable
        /// disables it.
        /// </summary>
        public void EnableBackupJob( EnableJobParam param )
        {
            // Single server. Here the ID and flag travel inside the contract EnableJobParam,
            // whereas restore and scan jobs pass them as plain arguments.
            RequestManager.Service.Execute<IJobWcfController>( param.IDParam.ServerName ,
                            s => s.EnableBackupJob( new Server.Infrastructure.Contracts.Jobs.EnableJobParam
                                                    {
                                                        Id = param.IDParam.ID ,
                                                        Enable = param.Enable
                                                    } ) , true , true );
        }

        /// <summary>
        /// Single-server call. The restore job ID and the Enable flag are passed straight to
        /// EnableRestoreJob.
        /// </summary>
        public void EnableRestoreJob(EnableJobParam param)
        {
            // The target server comes from param.IDParam.ServerName.
            RequestManager.Service.Execute<IJobWcfController>(param.IDParam.ServerName,
                                            s => s.EnableRestoreJob(param.IDParam.ID, param.Enable), true, true);
        }

        /// <summary>
        /// Despite the plural name, this handles one scan job: one ID and one flag go to
        /// EnableScanJob.
        /// </summary>
        public void EnableScanJobs( EnableJobParam param )
        {
            // One direct call to the server named in param.IDParam.
            RequestManager.Service.Execute<IJobWcfController>( param.IDParam.ServerName,
                                            s => s.EnableScanJob( param.IDParam.ID , param.Enable ) , true , true );
        }

        /// <summary>
        /// Collects archive paths per server for the given IDs and returns them grouped by server
        /// name.
        /// </summary>
        public NamesParam GetArchivePaths( IDsParam param )
        {
            // Tasks return List<String>, one list of paths per server.
            List<TaskParam<IJobWcfController, List<String>>> tasks = new List<TaskParam<IJobWcfController, List<String>>>();
            // One task per element, with p.IDs passed unchanged.
            foreach (IDsParamElem p in param)
            {
                tasks.Add(new TaskParam<IJobWcfController, List<string>>
                {
                    Server = p.ServerName,
                    Action = s => s.GetArchivePaths ( p.IDs )
                });
            }

            // Paths are collected per answering server, one Add per task result, keyed by
            // res.Server.
            var reses = RequestManager.Service.Execute(tasks);
            // NamesParam is filled only from the task results.
            var result = new NamesParam();
            // Results are visited in the order Execute returns them.
            foreach (var res in reses)
            {
                // Pairs the answering server's name with its path list. With two answering
                // servers, Add is called twice, once per server.
                result.Add(res.Server, res.Value);
            }
            return result;
        }

        /// <summary>
        /// Reads backup job definitions from each server and converts them into local definition
        /// items.
        /// </summary>
        public List<BackupJobDefinitionItem> GetBackupJobDefinitions( IDsParam param , Boolean verbose )
        {
            // Each task returns the contract list of BackupJobItem for one server.
            var tasks = new List< TaskParam < IJobWcfController , List < BackupJobItem > > >();
            // Every element gives one task, carrying its IDs and the shared verbose flag in
            // GetJobsParam.
            foreach ( IDsParamElem p in param )
            {
                var task = new TaskParam<IJobWcfController, List<BackupJobItem>>
                {
                    Server = p.ServerName,
                    Action = s => s.GetBackupJobs(new GetJobsParam { Ids = p.IDs, Verbose = verbose })
                };
                tasks.Add( task );
            }

           // Results from all servers are flattened into one list, and each item keeps the server
           // it came from. verbose is passed unchanged to every server.
           var res = RequestManager.Service.Execute( tasks );
            // The combined result list starts empty and grows one item per job read.
            var result = new List< BackupJobDefinitionItem >();
            // Server blocks are appended in result order. Within a block, the order is the
            // server's own.
            foreach ( var r in res )
            {
                // Each contract job becomes one BackupJobDefinitionItem.
                foreach ( BackupJobItem job in r.Value )
                {
                    // The Convert overload with a server name attaches r.Server to the item.
                    var item = BackupJobDefinitionItem.Convert( job , r.Server );
                    result.Add( item );
                }
            }
            // A server with two jobs and another with one give a three-item list.
            return result;
        }

        /// <summary>
        /// Lists the backups produced by one backup job definition, asking only the server named in
        /// jobDef.ServerName.
        /// </summary>
        public List<BackupItem> GetBackups(BackupJobDefinitionItem jobDef)
        {
            // Group jobs are looked up by their definition ID, single jobs by DbId cast to int. A
            // group job with ID 12 sends 12; a single job with DbId 40 sends 40, whatever its ID
            // is.
            var res = RequestManager.Service.Execute<IJobWcfController, List<Server.Infrastructure.Contracts.Jobs.BackupItem>>(jobDef.ServerName,
                                                      s => s.GetBackups(new GetBackupsParam
                                                      {
                                                          NetgroupId = jobDef.NetgroupId,
                                                          IsGroupJob = jobDef.IsGroupJob,
                                                          Id = jobDef.IsGroupJob ? jobDef.ID : (int)jobDef.DbId
                                                      }), true, true);
            // Every contract BackupItem is mapped onto the local BackupItem by hand.
            var result = new List<BackupItem>();
            // Result and BackupType are cast from int to the TabBackupjob enums. The counts,
            // names, paths and timestamps are copied as they are.
            foreach (Server.Infrastructure.Contracts.Jobs.BackupItem item in res.Value)
            {
                // ServerName and Tenant take res.Server, the server that answered, not
                // jobDef.ServerName.
                result.Add(new BackupItem
                           {
                               Summary = item.Summary,
                               Result = (Result)item.Result,
                               ArchiveName = item.ArchiveName,
                               ArchivePath = item.ArchivePath,
                               BackupType = (Server.Infrastructure.Models.TabBackupjob.Type)item.BackupType,
                               CountFiles = item.CountFiles,
                               CountMegaBytes = item.CountMegaBytes,
                               MachineName = item.MachineName,
                               DbId = item.DbId,
                               TimeStampBackupReady = item.TimeStampBackupReady,
                               JobID = item.JobId,
                               ServerArchivePath = item.ServerArchivePath,
                               JobName = item.JobName,
                               ID = item.Id,
                               ServerName = res.Server,
                               Tenant = Infrastructure.Tenant.TenantItem.Convert(item.Tenant, res.Server)
                               
                           });
            }

            // The order of the list matches the server's reply.
            return result;
        }

        /// <summary>
        /// The IDs are sent to GetRestoreJobs per server as they are, without array conversion.
        /// </summary>
        public List<RestoreJobItem> GetRestoreJobItems( IDsParam netgroupIDs )
        {
            // Each task returns one server's RestoreJob list.
            List<TaskParam<IJobWcfController , List<RestoreJob>>> tasks =
                netgroupIDs.Select( elem => new TaskParam<IJobWcfController , List<RestoreJob>>
                                            {
                                                Server = elem.ServerName ,
                                                Action = s => s.GetRestoreJobs( elem.IDs )
                                            } ).ToList( );
            // Rows from all servers are flattened into one list, each tagged with the server that
            // returned it.
            List<RestoreJobItem> result = RequestManager.Service.Execute( tasks ).SelectMany( r => r.Value.Select( row => RestoreJobItem.Convert( row , r.Server ) ) ).ToList( );
            // An answer with zero rows adds nothing to the flattened list.
            return result;
        }

        /// <summary>
        /// Reads one restore job's summary text from one server and returns the Value of the task
        /// result as it is.
        /// </summary>
        public String GetRestoreJobSummary( IDParam id )
        {
            return RequestManager.Service.Execute<IJobWcfController, String>( id.ServerName , s => s.GetRestoreJobSummary( id.ID ) , true , true ).Value;
        }

        /// <summary>
        /// Reads the log entries of one scan job from the server named in jobId.
        /// </summary>
        public List<ScanJobLogItem> GetScanJobLogs( IDParam jobId )
        {
            // The result list is typed with the contract's ScanJobLogItem. The local
            // ScanJobLogItem is the alias imported above.
            var res = RequestManager.Service.Execute<IJobWcfController, List<Server.Infrastructure.Contracts.Jobs.ScanJobLogItem>>(jobId.ServerName,
                              s => s.GetScanJobLogs(jobId.ID), true, true);
            // Holds the converted local items.
            var result = new List<ScanJobLogItem>();
            foreach (Server.Infrastructure.Contracts.Jobs.ScanJobLogItem item in res.Value)
            {
                // Unlike the other readers here, each log item is tagged with the server name that
                // was asked (jobId.ServerName), not with the server taken from the task result.
                result.Add(ScanJobLogItem.Convert(item, jobId.ServerName));
            }
            // Items keep the order the server returned.
            return result;
        }

        /// <summary>
        /// Reads scan jobs from several servers and returns them as local JobItems.
        /// </summary>
        public List<JobItem> GetScanJobs( IDsParam param , Boolean verbose )
        {
            // Each element's IDs are sent as an array, together with the shared verbose flag.
            var tasks = param.Select( p => new TaskParam<IJobWcfController , List<ScanJobItem>>
                                           {
                                               Server = p.ServerName ,
                                               Action = s => s.GetScanJobs( p.IDs.ToArray() , verbose)
                                           } ).ToList( );
            // One Execute call gathers every server's ScanJobItem list.
            var res = RequestManager.Service.Execute( tasks );
            // Filled per server below.
            var result = new List<JobItem>();
            foreach ( var serverResult in res )
            {
                // Scan jobs from all servers are appended in result order, each tagged with its
                // answering server. verbose is passed unchanged to every server.
                result.AddRange( serverResult.Value.Select( jobItem => JobItem.Convert( jobItem , serverResult.Server ) ) );
            }
            // Holds the jobs from every server that answered.
            return result;
        }

        /// <summary>
        /// The int that ImportBackupFile returns is received by Execute but never read, so the
        /// method returns nothing.
        /// </summary>
        public void ImportBackupArchives( ImportBackupArchivesParam p )
        {
            // Archive import goes through the server controller, not the job controller. All paths
            // and the one password go in a single request to one server.
            RequestManager.Service.Execute<IServerWcfController, int>( p.ServerName , s => s.ImportBackupFile(new Server.Infrastructure.Contracts.Server.ImportBackupFileParam
                                                                                   { Files = p.Paths.ToArray() , Password = p.Password } ) , true , true );
        }

        /// <summary>
        /// Per-server report IDs are forwarded as arrays to MoveBackFromQuarantine. It is the plain
        /// counterpart of CureAndMoveBackFromQuarantine, without a cure step.
        /// </summary>
        public void MoveBackFromQuarantine(IDsParam reportIds)
        {
            // One task per element.
            List<TaskParam<IJobWcfController>> tasks = reportIds.Select(elem => new TaskParam<IJobWcfController>
                                                                                {
                                                                                    Server = elem.ServerName,
                                                                                    Action = s => s.MoveBackFromQuarantine(elem.IDs.ToArray())
                                                                                }).ToList();
            // All moves are executed together.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Sends each server its report IDs, as arrays, to MoveToQuarantine.
        /// </summary>
        public void MoveToQuarantine(IDsParam reportIds)
        {
            // Built with Select and ToList.
            List<TaskParam<IJobWcfController>> tasks = reportIds.Select(elem => new TaskParam<IJobWcfController>
                                                                                {
                                                                                    Server = elem.ServerName,
                                                                                    Action = s => s.MoveToQuarantine(elem.IDs.ToArray())
                                                                                }).ToList();
            // One Execute for all servers.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Restarts backup jobs per server. The IDs and the flag travel in the contract's
        /// RestartBackupJobParam.
        /// </summary>
        public void RestartBackupJob( IDsParam param , Boolean full )
        {
            // The same full flag applies to every server's IDs in this call.
            List<TaskParam<IJobWcfController>> tasks = param.Select( p => new TaskParam<IJobWcfController>
                                                                          {
                                                                              Server = p.ServerName ,
                                                                              Action = s => s.RestartBackupJob( new Server.Infrastructure.Contracts.Jobs.RestartBackupJobParam
                                                                                                                {
                                                                                                                    Ids = p.IDs ,
                                                                                                                    IsFullBackup = full
                                                                                                                } )
                                                                          } ).ToList( );
            // Runs all restart tasks at once.
            RequestManager.Service.Execute( tasks );
        }


        /// <summary>
        /// Restore job IDs go to RestartRestoreJob unconverted, one task per element.
        /// </summary>
        public void RestartRestoreJob(IDsParam ids)
        {
            // Each element becomes a task on its own server.
            List<TaskParam<IJobWcfController>> tasks = ids.Select(elem => new TaskParam<IJobWcfController>
                                                                          {
                                                                              Server = elem.ServerName,
                                                                              Action = s => s.RestartRestoreJob(elem.IDs)
                                                                          }).ToList();
            // Executes all restore restarts together.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Scan job IDs go to RestartScanJobs as arrays, built in a foreach loop.
        /// </summary>
        public void RestartScanJobs(IDsParam ids)
        {
            // Task list for all servers.
            var tasks = new List<TaskParam<IJobWcfController>>();
            // One task per element.
            foreach (IDsParamElem p in ids)
            {
                // ToArray runs when the task executes.
                tasks.Add(new TaskParam<IJobWcfController>
                          {
                              Server = p.ServerName,
                              Action = s => s.RestartScanJobs(p.IDs.ToArray())
                          });
            }
            // Single Execute call over the list.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Sends the whole definition, converted through the parameterless
        /// BackupJobDefinitionItem.Convert, back to its server.
        /// </summary>
        public void UpdateBackupJob( BackupJobDefinitionItem job )
        {
            // Single-server update; the item's own ServerName picks the target.
            RequestManager.Service.Execute<IJobWcfController>( job.ServerName , s => s.UpdateBackupJob( BackupJobDefinitionItem.Convert( job ) ) , true , true );
        }

        /// <summary>
        /// Updates restore jobs, each one sent to the server named in that item's ServerName.
        /// </summary>
        public void UpdateRestoreJobById(IEnumerable<RestoreJobItem> jobs)
        {
            // One task per job, even when several jobs share a server, and each task sends a
            // one-element array.
            List<TaskParam<IJobWcfController>> tasks = jobs.Select(elem => new TaskParam<IJobWcfController>
                                                                           {
                                                                               Server = elem.ServerName,
                                                                               Action = s => s.UpdateRestoreJobsById(new[] {elem.Convert()})
                                                                           }).ToList();
            // Three jobs give three tasks and three UpdateRestoreJobsById calls.
            RequestManager.Service.Execute(tasks);
        }

        /// <summary>
        /// Sends the scan job, converted by its own Convert, to its server for update.
        /// </summary>
        public void UpdateScanJob(JobItem scanJob)
        {
            // Single-server update; the item's own ServerName picks the target.
            RequestManager.Service.Execute<IJobWcfController>(scanJob.ServerName, s => s.UpdateScanJob(scanJob.Convert()), true, true);
        }
    }
}
