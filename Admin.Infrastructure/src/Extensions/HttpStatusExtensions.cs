using System.Net;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions
{
    public static class HttpStatusExtensions
    {
        /// <summary>
        /// Gets a value indicating whether the HTTP code is sucessful.
        /// </summary>
        /// <param name="statusCode">The HTTP status.</param>
        public static bool IsValid(this HttpStatusCode statusCode)
        {
            // Only the 2xx range is success. Redirects (3xx) count as errors.
            return (int)statusCode >= 200 && (int)statusCode < 300;
        }

        /// <summary>
        /// Gets a value indicating whether the HTTP code is errorneous.
        /// </summary>
        /// <param name="statusCode">The HTTP status.</param>
        public static bool IsError(this HttpStatusCode statusCode)
        {
            return !IsValid(statusCode);
        }
    }
}
