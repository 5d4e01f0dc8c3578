using Dalnolio.AntiVirus.Business.Admin.Database.Extensions;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Helper;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Server;
using Dalnolio.AntiVirus.Business.Admin.Database.Utilities;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.Admin;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Contracts.LegacyFileService;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using System.IO;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
	/// <summary>
	/// Contains all methods that are performing server/client communication. 
	/// </summary>
	public class LegacyRequests : MmsRequestClient
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="requestManager">Request manager.</param>
		public LegacyRequests(RequestManager requestManager)
			: base(requestManager)
		{
		}

		/// <summary>
		/// One converter is shared by every instance, so calls to it are serialized by the lock in
		/// Convert.
		/// </summary>
		private static readonly ServerConverter _scv = new ServerConverter();

		#region "encryption"

		/// <summary>
		/// Encodes or decodes a password.
		/// </summary>
		/// <param name="s">The password to encode or decode.</param>
		/// <param name="encode">A boolean value stating wheter to encode or to decode the password.</param>
		/// <returns>Returns the encoded or decoded password.</returns>
		public string Convert(string s, bool encode)
		{
			// Encode and Decode on the shared converter never run at the same time, even from
			// different LegacyRequests instances.
			lock (_scv)
			{
				return encode ? _scv.Encode(s) : _scv.Decode(s).Convert();
			}
		}

		#endregion

		#region enrollment

		/// <summary>Gets the remote install linux client log.</summary>
		/// <param name="serverName">Name of the server.</param>
		/// <returns>String of log file.</returns>
		public string GetRemoteInstallLinuxClientLog(string serverName)
		{
			var stream = RequestManager.Service.Execute(serverName, (IMmsFileServiceAdminWcfController s) => s.GetLocalFile("LinuxClientInstaller.log"), true, true);
			try
			{
				// The encoding is taken from a byte order mark if the log has one; otherwise the
				// reader uses UTF-8.
				using (var reader = new StreamReader(stream.Value, true))
				{
					return reader.ReadToEnd();
				}
			}
			catch
			{
			}

			// A log that fails to read and an empty log both come back as an empty string.
			return string.Empty;
		}

		/// <summary>Imports the specified data.</summary>
		/// <param name="param">The parameter.</param>
		/// <returns>Sucess of import.</returns>
		public bool Import(ImportParam param)
		{
			bool result;
			// GetTempFileName creates an empty file on disk and returns its path.
			string tempFile = Path.GetTempFileName();

			using (FileStream fsOut = File.Create(tempFile))
			{
				fsOut.Write(param.File, 0, param.File.Length);
				// Rewind so the service reads the uploaded bytes from the start. Otherwise the
				// stream sits at its end after the write.
				fsOut.Position = 0;
				// The import counts as successful only when the returned State is 0.
				result = RequestManager.Service.Execute(param.ServerName, (IMmsFileServiceAdminWcfController s) => s.DbPartialImport(
							new DbPartialImportParam
							{
								File = fsOut,
								ImportType = (int)param.ImportType,
								NetgroupId = param.NetgroupId,
								CompleteTree = param.ApplyRecursive,
							}), true, true).Value.State == 0;
			}

			// The file is deleted after the using block has closed the stream.
			File.Delete(tempFile);
			return result;
		}

		/// <summary>Exports the specified data.</summary>
		/// <param name="param">The parameter.</param>
		/// <returns>Exported data.</returns>
		public byte[] Export(ExportParam param)
		{
			var data = RequestManager.Service.Execute(param.NetgroupID.ServerName, (IMmsFileServiceAdminWcfController s) => s.DbPartialExport(
				new DbPartialExportParam
				{
					ExportType = (int)param.ExportType,
					NetgroupId = param.NetgroupID.ID
				}), true, true);

			// A missing result or file gives an empty array, never null.
			if (data.Value?.File == null)
			{
				return new byte[0];
			}

			// The result is disposed once its file has been copied into memory.
			using (data.Value)
			{
				using (var outstream = new MemoryStream())
				{
					data.Value.File.CopyTo(outstream);
					return outstream.ToArray();
				}
			}
		}
		#endregion

		#region server 

		/// <summary>Gets the server state.</summary>
		/// <param name="serverName">Name of the server.</param>
		public GetServerStateResult GetServerState(string serverName)
		{
			var result = RequestManager.Service.Execute(serverName, (IMmsServiceAdminWcfController s) => s.GetServerState(
				new Admin.Server.Infrastructure.Contracts.LegacyAdminService.GetServerStateParam()), false, false);
			// If the result is null, Error, ErrorDetails and State are all null.
			return new GetServerStateResult
			{
				Error = result.Value?.Error,
				ErrorDetails = result.Value?.Details,
				State = (Admin.Server.Infrastructure.Models.MmsProgress?)result.Value?.State,
			};
		}

		/// <summary>Sends a telemetry identifier to the server.</summary>
		/// <param name="param">The server and the identifier.</param>
		public void SetTelemetry(SetTelemetryParam param)
		{
			RequestManager.Service.Execute(param.ServerName, (IMmsServiceAdminWcfController s) => s.SetTelemetry(param.Guid));
		}

		/// <summary>Reports an action of the startup wizard to the server.</summary>
		/// <param name="param">The server and the action identifier.</param>
		public void SetProcessAction(SetProcessActionParam param)
		{
			RequestManager.Service.Execute(param.ServerName, (IMmsServiceAdminWcfController s) => s.SetActionGuid(param.Guid));
		}

		/// <summary>Asks the server whether an action identifier is set.</summary>
		/// <param name="param">The server and the action identifier.</param>
		public bool IsActionGuidSet(IsActionGuidSetParam param)
		{
			return RequestManager.Service.Execute(param.ServerName, (IMmsServiceAdminWcfController s) => s.IsActionGuidSet(param.ActionGuid)).Value;
		}

		/// <summary>Gets the admin configuration of the server.</summary>
		/// <param name="serverName">Name of the server.</param>
		public AdminConfigDto GetAdminConfig(string serverName)
		{
			var result = RequestManager.Service.Execute(serverName, (IMmsServiceAdminWcfController s) => s.GetAdminConfig());
			if (result.Value == null)
				return null;

			return new AdminConfigDto
			{
				ShowActivateProtectionTechnologiesDialog = result.Value.ShowActivateProtectionTechnologiesDialog,
				ShowMiiDialog = result.Value.ShowMiiDialog,
				ShowDefenseReportDialog = result.Value.ShowDefenseReportDialog
			};
		}

		/// <summary>Sets the admin configuration of the server; a flag left null goes out as null.</summary>
		/// <param name="param">The server and the flags to set.</param>
		public void SetAdminConfig(SetAdminConfigParam param)
		{
			var config = new AdminConfig
			{
				ShowActivateProtectionTechnologiesDialog = param.AdminConfig.ShowActivateProtectionTechnologiesDialog,
				ShowMiiDialog = param.AdminConfig.ShowMiiDialog,
				ShowDefenseReportDialog = param.AdminConfig.ShowDefenseReportDialog
			};
			RequestManager.Service.Execute(param.ServerName, (IMmsServiceAdminWcfController s) => s.SetAdminConfig(config));
		}
	}

	#endregion
}
