/*
 * A fake mms data repository for the start-up wizard service tests. Login returns a preset answer,
 * and the secure data call returns a preset object. Each login, action and telemetry call is
 * logged as a line in Calls, in order, so tests can compare the exact sequence the service sent.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core;
using Dalnolio.AntiVirus.Business.StartUpWizard.Core.Models;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract;
using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.Models;

namespace Dalnolio.AntiVirus.Business.Tests.StartUpWizard
{
    /// <summary>
    /// Answers in place of the mms server and records what the service sends.
    /// </summary>
    public class FakeMmsDataRepo : IMmsDataRepo
    {
        /// <summary>
        /// Wrapped in a new LoginResult on every login call, so tests set Result and Rights here
        /// before calling.
        /// </summary>
        public CheckLoginResult LoginAnswer { get; set; } = new CheckLoginResult();

        public ClientSecureData ClientSecureData { get; set; } = new ClientSecureData();

        /// <summary>
        /// One entry per recorded call, in call order. The secure data lookup is not recorded.
        /// </summary>
        public List<string> Calls { get; } = new List<string>();

        public Task<LoginResult> ValidateCredentialsAsync(AuthMode selectedAuthMode, InvariantName name, string password)
        {
            // Records the mode, the name's Value and the password exactly as received.
            Calls.Add($"login {selectedAuthMode} {name.Value} {password}");
            return Task.FromResult(new LoginResult(LoginAnswer));
        }

        public Task ProcessActionAsync(Guid actionGuid)
        {
            // Actions and telemetry use different prefixes, so tests can tell which repo method
            // carried a given GUID.
            Calls.Add("action " + actionGuid);
            return Task.CompletedTask;
        }

        public Task SetTelemetryAsync(Guid telemetryIdent)
        {
            Calls.Add("telemetry " + telemetryIdent);
            return Task.CompletedTask;
        }

        public Task<ClientSecureData> GetClientSecureDataAsync()
        {
            // Returns the stored instance itself, so tests can check for identity.
            return Task.FromResult(ClientSecureData);
        }
    }
}
