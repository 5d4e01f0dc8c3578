namespace Dalnolio.AntiVirus.Business.Admin.Controls.Converters
{
    using System;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Helpers;
    using Dalnolio.AntiVirus.Business.Admin.Controls.Resources;
    using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Models;

    /// <summary>
    /// Gives the message for an error of a request to a management server.
    /// </summary>
    public static class MmsRequestErrorToStringConverter
    {
        /// <summary>
        /// The localized message, or the error's name when there is none, followed by the
        /// addition, e.g. the server in brackets.
        /// </summary>
        public static string Convert(MmsRequestError error, string addition)
        {
            var name = Enum.GetName(typeof(MmsRequestError), error) ?? error.ToString();
            var message = ResHelper<Res>.Get("Common.MmsRequestError_" + name);
            if (string.IsNullOrEmpty(message))
                message = name;

            return string.IsNullOrEmpty(addition) ? message : message + " " + addition;
        }
    }
}
