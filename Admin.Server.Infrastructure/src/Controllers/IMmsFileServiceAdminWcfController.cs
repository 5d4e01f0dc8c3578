/*
 * Declares the file-oriented WCF contract for partial database export and import and for
 * downloading local and update files. It has its own namespace, separate from the one shared by
 * the other admin channels.
 */
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyAdminService;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyFileService;
using System.IO;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers
{
    [ServiceContract(Name = "MmsFileServiceAdmin", Namespace = "http://services.example/mms/admin/file")]
    public interface IMmsFileServiceAdminWcfController
    {
        [OperationContract(Name = "DbPartialExport")]
        DbPartialExportResult DbPartialExport(DbPartialExportParam param);

        [OperationContract(Name = "DbPartialImport")]
        DbPartialImportResult DbPartialImport(DbPartialImportParam param);

        /// <summary>
        /// In WCF, an operation that returns a Stream sends that stream as the whole message body.
        /// These two downloads therefore return nothing besides the data.
        /// </summary>
        [OperationContract(Name = "GetLocalFile")]
        Stream GetLocalFile(string fileName);

        [OperationContract(Name = "GetUpdateFile")]
        Stream GetUpdateFile(GetUpdateFileParam param);
    }
}
