/*
 * Carries the outcome of one web access to status listeners. It holds the HTTP status, the MMS
 * name and session id the client was created with, and an optional error text. Every property is
 * set once in the constructor and is read-only afterwards.
 */
using System;
using System.Net;
using Integer = System.Int32;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Contains information about the http state event handler arguments.
    /// </summary>
    public sealed class HttpStatusEventHandlerArgs : EventArgs
    {
        /// <summary>
        /// Gets the current status code after a web access.
        /// </summary>
        public HttpStatusCode? Status { get; private set; }
        /// <summary>
        /// Gets the last MMS name which was used.
        /// </summary>
        public String MmsName { get; private set; }
        /// <summary>
        /// Gets the Session id which was used.
        /// </summary>
        public String SessionID { get; private set; }
        /// <summary>
        /// Gets the last error.
        /// </summary>
        public String LastError { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="HttpStatusEventHandlerArgs"/> class.
        /// </summary>
        /// <param name="mmsName">The MMS name.</param>
        /// <param name="status">The http status</param>
        /// <param name="sessionId">The Session id</param>
        /// <param name="lastError">The lasterror</param>
        public HttpStatusEventHandlerArgs(String mmsName, HttpStatusCode? status, String sessionId = null, String lastError = null)
        {
            // sessionId and lastError default to null, so a caller that omits them produces
            // arguments whose SessionID and LastError are null.
            MmsName = mmsName;
            Status = status;
            SessionID = sessionId;
            LastError = lastError;
        }
    }
}
