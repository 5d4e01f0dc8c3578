/*
 * Progress and outcome states for a database setup run, with steps from Starting at 1 to UpdateRow
 * at 25, plus two later states.
 */
namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models
{
    using System;
    
    [Serializable()]
    public enum MmsProgress
    {
        
        Unknown = 0,
        
        Starting = 1,
        
        CheckDbConnection = 2,
        
        CheckDbSchema = 3,
        
        CollectDbSchemaInfo = 4,
        
        DropAllTrigger = 5,
        
        DropAllViews = 6,
        
        ConvertTables = 7,
        
        ExecSqlScript = 8,
        
        AddMissingTablesAndColumns = 9,
        
        AddFuncProcs = 10,
        
        RemoveUnusedColumns = 11,
        
        UpdateColumns = 12,
        
        UpdateIndices = 13,
        
        CreateForeignKeys = 14,
        
        CreateTrigger = 15,
        
        CreateViews = 16,
        
        RemoveUnusedTables = 17,
        
        /// <summary>
        /// Finished (18), Error (19) and FinishedWithErrors (20) are outcomes, and the steps from
        /// InsertCapabilities onward take values above them, so numeric order is not step order.
        /// </summary>
        Finished = 18,
        
        Error = 19,
        
        FinishedWithErrors = 20,
        
        InsertCapabilities = 21,
        
        DbInSingleUserMode = 22,
        
        DbPaused = 23,
        
        CleanTables = 24,
        
        UpdateRow = 25,

        // Other names for the members above
        Invalid = Unknown,
        MmsFinished = Finished,
        /// <summary>
        /// Each alias shares its target's number; for example, BootPaused is 18 and equals
        /// MmsFinished, and a switch can have only one case label per value.
        /// </summary>
        BootPaused = Finished,
        MmsFinishedErrorsDetected_LastReleaseSetted = FinishedWithErrors,
        ServicesPaused = FinishedWithErrors,
        MmsInstallFailed = Error,
        SpecialSingleUser = DbInSingleUserMode,
        BootError = DbPaused,

        /// <summary>
        /// The numbering resumes at 26 after UpdateRow, so these two states share no value with any
        /// earlier member.
        /// </summary>
        MmsAsyncFinished = 26,
        MmsFilesystemError = 27,
    }
}
