/*
 * Downloads a quarantined item's file from a server's quarantine API into the system temp folder
 * and returns the generated name, or null on failure. DownloadQuarantineFile sends a GET request,
 * with a bearer token when one exists, and passes the response to DownloadFile, which streams the
 * body to disk and removes a partial file before rethrowing.
 */
using System;
using System.IO;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Database.Quarantine
{
    public class QuarantineRequests : MmsRequestClient
    {
        public QuarantineRequests(RequestManager requestManager) : base(requestManager)
        {
        }

        public string DownloadQuarantineFile(IDParam param)
        {
            string tempFileName = "tmp_quar_file" + Guid.NewGuid().ToString();
            string api = $"https://{param.ServerName}/dalnolio/mms/api/quarantine/download?reportId={param.ID}";
            string token = RequestManager.Service.GetToken(param.ServerName);
            var request = WebRequest.CreateHttp(api);

            request.Method = "GET";
            request.Accept = "*/*";

            if (!string.IsNullOrEmpty(token))
            {
                request.Headers.Add("Authorization", "Bearer " + token);
            }

            // Failures from the request or from DownloadFile are caught below and become a null
            // result, after any error response is disposed.
            try
            {
                WebResponse response = request.GetResponse();
                DownloadFile(tempFileName, response);
            }
            catch (Exception ex)
            {
                (ex as WebException)?.Response?.Dispose();
                return null;
            }

            // Only the bare name is returned, so callers combine it with Path.GetTempPath() to
            // reach the file.
            return tempFileName;
        }

        void DownloadFile(string tempFileName, WebResponse response)
        {
            var sourceStream = response.GetResponseStream();
            string filePath = Path.Combine(Path.GetTempPath(), tempFileName);

            try
            {
                using (sourceStream)
                {
                    using (var destinationStream = File.Create(filePath))
                    {
                        // A null stream leaves an empty file.
                        sourceStream?.CopyTo(destinationStream);
                    }
                }
            }
            catch (Exception)
            {
                // If retrieving the file fails, delete it
                if (File.Exists(filePath))
                    File.Delete(filePath);

                // Rethrowing lets DownloadQuarantineFile report the failure as null.
                throw;
            }
        }
    }
}
