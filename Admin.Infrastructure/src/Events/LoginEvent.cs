/*
 * Carries a list of LoginData, storing the caller's list reference rather than a copy, and leaves
 * it publicly settable.
 */
using System.Collections.Generic;
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Events
{
    public sealed class LoginEvent
    {
        public List<LoginData> LoginData { get; set; }

        public LoginEvent(List<LoginData> loginData)
        {
            LoginData = loginData;
        }
    }
}
