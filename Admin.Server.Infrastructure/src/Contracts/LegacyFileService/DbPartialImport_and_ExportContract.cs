/*
 * Message contracts for the legacy file service's partial database import and export. Scalar
 * values travel as SOAP headers, while the File stream is the message body. That is the shape WCF
 * streamed transfer needs, since a Stream must be the only body member. The two stream-carrying
 * types own their stream and release it in Dispose.
 */
using System;
using System.IO;
using System.ServiceModel;

namespace Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyFileService
{
    [MessageContract(WrapperName = "DbPartialImportResultContract",
        WrapperNamespace = "http://contracts.dalnolio.de/mms", IsWrapped = true)]
    public sealed class DbPartialImportResult
    {
        /// <summary>
        /// State is a header, so the wrapper element in the body stays empty.
        /// </summary>
        [MessageHeader(Name = "State")] public int State { get; set; }
    }

    [MessageContract(WrapperName = "DbPartialExportParamContract",
        WrapperNamespace = "http://contracts.dalnolio.de/mms", IsWrapped = true)]
    public sealed class DbPartialExportParam
    {
        [MessageHeader(Name = "ExportType")] public int ExportType { get; set; }

        [MessageHeader(Name = "NetgroupId")] public int NetgroupId { get; set; }
    }

    [MessageContract(WrapperName = "DbPartialExportResultContract",
        WrapperNamespace = "http://contracts.dalnolio.de/mms", IsWrapped = true)]
    public sealed class DbPartialExportResult : IDisposable
    {
        #region Public Properties

        [MessageBodyMember] public Stream File { get; set; }

        #endregion

        /// <summary>
        /// Disposes the stream and clears the reference, so a second Dispose does nothing and the
        /// property no longer exposes a closed stream.
        /// </summary>
        public void Dispose()
        {
            if (File != null)
            {
                File.Dispose();
                File = null;
            }
        }
    }

    [MessageContract(WrapperName = "DbPartialImportParamContract",
        WrapperNamespace = "http://contracts.dalnolio.de/mms", IsWrapped = true)]
    public sealed class DbPartialImportParam : IDisposable
    {
        [MessageHeader(Name = "CompleteTree")] public bool CompleteTree { get; set; }

        /// <summary>
        /// This must stay the only body member, because a streamed message allows a single Stream
        /// body; any added values belong in headers like the ones beside it.
        /// </summary>
        [MessageBodyMember] public Stream File { get; set; }

        [MessageHeader(Name = "ImportType")] public int ImportType { get; set; }

        [MessageHeader(Name = "NetgroupId")] public int NetgroupId { get; set; }

        public void Dispose()
        {
            if (File != null)
            {
                File.Dispose();
                File = null;
            }
        }
    }
}
