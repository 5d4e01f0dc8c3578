/*
 * Sends JSON requests to a REST service under a fixed base address and turns the responses into
 * typed objects. The constructor checks the base address and sets up a camel-case serializer that
 * omits null members and writes DateTime values as epoch milliseconds. Execute builds each request
 * through Create and writes the body. It then reads the response, records LastStatusCode and
 * LastError, picks up a new X-App-Token from successful responses, and reports every outcome
 * through HandleStatusChanged. Request and network errors become status codes plus the caller's
 * default response rather than exceptions. The app token is kept between calls on the same
 * instance.
 */
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Extensions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Integer = System.Int32;
using String = System.String;

namespace Dalnolio.AntiVirus.Business.Admin.Infrastructure.Helpers
{
    /// <summary>
    /// Helps with handling JSON web requests.
    /// </summary>
    public sealed class JsonWebClient
    {
        /// <summary>
        /// Describes the handler delegate method.
        /// </summary>
        /// <param name="sender">The data sender.</param>
        /// <param name="e">The event arguments.</param>
        public delegate void HttpStatusEventHandler(Object sender, HttpStatusEventHandlerArgs e);
        private const String ContentType = "application/json";
        /// <summary>
        /// The encoding emits no byte order mark, so request bodies begin directly with the JSON
        /// text.
        /// </summary>
        private readonly System.Text.UTF8Encoding _encoding = new System.Text.UTF8Encoding(false);
        /// <summary>
        /// The MMS name and session id are fixed at construction and copied into every status event
        /// this client raises.
        /// </summary>
        private readonly String _mmsName;
        private readonly String _sessionId;
        private readonly Newtonsoft.Json.JsonSerializer _serializer;
        /// <summary>
        /// Occurs when a web request returned a status code.
        /// </summary>
        public event HttpStatusEventHandler HttpStatusHandler;
        /// <summary>
        /// Determines whether the search is a search for our own system or for one of our customers other systems.
        /// </summary>
        public Boolean IsBelongToOtherUser { get; set; }
        /// <summary>
        /// Gets or sets the proxy of the web request.
        /// </summary>
        public IWebProxy Proxy { get; set; }
        /// <summary>
        /// Gets or sets the proxy credentials of the web request.
        /// </summary>
        public ICredentials ProxyCredentials { get; set; }
        /// <summary>
        /// Gets or sets the timeout of the web request.
        /// </summary>
        public Integer Timeout { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the keep alive mode of the web request is activated.
        /// </summary>
        public Boolean KeepAlive { get; set; }
        /// <summary>
        /// Gets or sets the header app token.
        /// </summary>
        public String HeaderAppToken { get; set; }
        /// <summary>
        /// Gets or sets the management MMS id.
        /// </summary>
        public String MmsId { get; set; }
        /// <summary>
        /// Gets or sets the base web endpoint of the web request.
        /// </summary>
        public Uri BaseUri { get; set; }
        /// <summary>
        /// Gets the last web request returned <see cref="HttpStatusCode"/>.
        /// </summary>
        public HttpStatusCode? LastStatusCode { get; private set; }
        /// <summary>
        /// Gets the last web request returned error.
        /// </summary>
        public String LastError { get; private set; }
        /// <summary>
        /// Gets the last time that Http Header "X-App-Token" was gotten.
        /// </summary>
        public DateTime HeaderAppTokenDate { get; private set; }
        /// <summary>
        /// Initializes a new instance of the <see cref="JsonWebClient"/> class.
        /// </summary>
        /// <param name="baseAddress">The base web endpoint of the web requests.</param>
        /// <param name="mmsName">The MMS server which should be used to create the web requests.</param>
        /// <param name="sessionId">The Session id which should be used to create the web requests.</param>
        /// <exception cref="ArgumentNullException"><paramref name="baseAddress"/> is null.</exception>
        /// <exception cref="ArgumentException">Could not create base <see cref="Uri"/>.</exception>
        public JsonWebClient(String baseAddress, String mmsName, String sessionId)
        {
            _mmsName = mmsName;
            _sessionId = sessionId;
            // An empty address is rejected with ArgumentNullException, the same as a null one.
            if (String.IsNullOrEmpty(baseAddress)) {
                throw new ArgumentNullException(nameof(baseAddress));
            }
            // Only absolute addresses are accepted. A relative one such as "api/" fails TryCreate
            // and throws ArgumentException.
            if (Uri.TryCreate(baseAddress, UriKind.Absolute, out Uri u)) {
                BaseUri = u;
            }
            else {
                throw new ArgumentException("Could not create Uri", nameof(baseAddress));
            }
            // MinValue marks that no app token has yet been received from a response.
            HeaderAppTokenDate = DateTime.MinValue;
            // DateParseHandling.None keeps date-like strings as string tokens. A date sent as text
            // therefore reaches EpochTimestampSerializer as a string and is read as
            // DateTime.MinValue.
            _serializer = Newtonsoft.Json.JsonSerializer.Create(new JsonSerializerSettings()
            {
                ContractResolver = new CamelCasePropertyNamesContractResolver(),
                DateParseHandling = DateParseHandling.None,
                NullValueHandling = NullValueHandling.Ignore
            });
            _serializer.Converters.Add(new EpochTimestampSerializer());
            // Milliseconds: 60000 is 60 seconds. Create applies it both to waiting for the
            // response and to each stream read or write.
            Timeout = 60000;
            KeepAlive = true;
            MmsId = String.Empty;
        }
        /// <summary>
        /// Handles the exceptions.
        /// </summary>
        /// <param name="statusCode">We will handle the result statuscode</param>
        /// <param name="lastError">Optional last Error text content</param>
        public void HandleStatusChanged(HttpStatusCode statusCode, String lastError = null)
        {
            // Raised synchronously on the calling thread with this client as sender. With no
            // subscribers nothing happens.
            HttpStatusHandler?.Invoke(this, new HttpStatusEventHandlerArgs(_mmsName, statusCode, _sessionId, lastError));
        }
        /// <summary>
        /// Executes a web request method using the REST service.
        /// </summary>
        /// <typeparam name="T">The type of the data which is returned from the web request response.</typeparam>
        /// <param name="method">The request method.</param>
        /// <param name="operation">The additional web request endpoint.</param>
        /// <param name="request">The web request.</param>
        /// <param name="defaultResponse">The default response.</param>
        /// <param name="headers">The web request headers.</param>
        /// <param name="credential">An optional credential.</param>
        /// <returns>The data which is returned from the web request response.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="operation"/> is null.</exception>
        /// <exception cref="ArgumentException">Could not create <see cref="Uri"/> operation.</exception>
        public T Execute<T>(String method, String operation, Object request, T defaultResponse = default(T), IEnumerable<String> headers = null, NetworkCredential credential = null)
        {
            // Reset first so that, after the call, both values describe only this request.
            LastError = String.Empty; LastStatusCode = null;
            // This is a process-wide setting that affects every HttpWebRequest. Request bodies are
            // sent without waiting for a 100 Continue reply.
            ServicePointManager.Expect100Continue = false;
            HttpWebRequest webRequest; HttpWebResponse response;
            try {
                webRequest = Create(method: method, operation: operation, credential: credential);
                // Add the app token header if set
                if (!String.IsNullOrEmpty(HeaderAppToken)) {
                    webRequest.Headers.Add("X-App-Token", HeaderAppToken);
                }
                // Add additional headers if set
                if (headers != null) {
                    foreach (var h in headers) {
                        // Each entry must have the "Name: value" form that
                        // WebHeaderCollection.Add(String) expects. A malformed entry throws, and
                        // the general catch reports it as BadRequest.
                        webRequest.Headers.Add(h);
                    }
                }
                // If the request exists, serialize it.
                if (request != null) {
                    // Only a non-null request gets a body. Disposing the writer closes the request
                    // stream, which has to happen before GetResponse is called.
                    using (var rs = new System.IO.StreamWriter(webRequest.GetRequestStream(), _encoding)) {
                        _serializer.Serialize(rs, request);
                        rs.Flush();
                        rs.Close();
                    }
                }
                // GetResponse throws WebException for error status codes, so this branch handles
                // successful responses. The pattern check guards against a response that is not
                // HTTP.
                if (webRequest.GetResponse() is HttpWebResponse webResponse) {
                    response = webResponse;
                    try {
                        LastStatusCode = response.StatusCode;
                        LastError = response.StatusDescription;
                        HandleStatusChanged(response.StatusCode);
                        // A new X-App-Token is taken only from a response that the IsError
                        // extension does not flag. It replaces the stored token and stamps
                        // HeaderAppTokenDate with local time.
                        if (!response.StatusCode.IsError())
                        {
                            var appToken = response.GetResponseHeader("X-App-Token");
                            if (!String.IsNullOrEmpty(appToken))
                            {
                                HeaderAppTokenDate = DateTime.Now;
                                HeaderAppToken = appToken;
                            }
                        }
                        // When T is HttpStatusCode, the body is ignored and the status itself is
                        // returned, for example HttpStatusCode.OK or NoContent.
                        if (typeof(T) == typeof(HttpStatusCode))
                        {
                            return (T)(Object)response.StatusCode;
                        }
                        using (var s = response.GetResponseStream()) {
                            if (s != null) {
                                using (var sr = new System.IO.StreamReader(s, _encoding)) {
                                    // The body is deserialized only when the content type begins
                                    // with application/json, ignoring case, so "application/json;
                                    // charset=utf-8" matches. Any other type, or a missing stream,
                                    // falls through to defaultResponse.
                                    if (response.ContentType.StartsWith(ContentType, StringComparison.OrdinalIgnoreCase)) {
                                        return (T)_serializer.Deserialize(sr, typeof(T));
                                    }
                                }
                            }
                        }
                    }
                    finally {
                        // Closes the response even when deserialization throws. Such an exception
                        // is then caught by the general handler and reported as BadRequest.
                        response?.Close();
                    }
                }
            }
            catch (WebException Ex) {
                // When there is no HTTP response at all, for example a refused connection or a
                // timeout, the failure is reported as RequestTimeout with the exception message as
                // LastError.
                if (!(Ex.Response is HttpWebResponse hwr)) {
                    LastError = Ex.Message;
                    LastStatusCode = HttpStatusCode.RequestTimeout;
                    HandleStatusChanged(HttpStatusCode.RequestTimeout);
                    return defaultResponse;
                }
                // An HTTP error such as 404 still carries a status and possibly a JSON error body,
                // which this block tries to return as T.
                try
                {
                    LastStatusCode = hwr.StatusCode;
                    LastError = hwr.StatusDescription;
                    // For T of HttpStatusCode the error status is returned rather than
                    // defaultResponse, for example NotFound for a 404.
                    if (typeof(T) == typeof(HttpStatusCode))
                    {
                        return (T)(Object)hwr.StatusCode;
                    }
                    // Any failure while reading or deserializing the error body is swallowed here.
                    // LastError keeps the status description or the raw body, and execution falls
                    // through to defaultResponse.
                    try
                    {
                        using (var s = hwr.GetResponseStream())
                        {
                            if (s != null)
                            {
                                using (var sr = new System.IO.StreamReader(s, _encoding))
                                {
                                    if (hwr.ContentType.StartsWith(ContentType, StringComparison.OrdinalIgnoreCase))
                                    {
                                        // The raw error body is stored in LastError before
                                        // deserializing, so the text stays available even when it
                                        // does not match T.
                                        LastError = sr.ReadToEnd();
                                        return (T)_serializer.Deserialize(new System.IO.StringReader(LastError), typeof(T));
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                } finally
                {
                    // Runs on every path through an HTTP error, including the early HttpStatusCode
                    // return. It passes the final LastError, so listeners see the error body when
                    // one was read.
                    HandleStatusChanged(hwr.StatusCode, LastError);
                    hwr.Close();
                }
            }
            catch (Exception Ex)
            {
                // Any other exception is reported as BadRequest. This includes the argument
                // exceptions Create throws for a bad operation and header or serialization
                // failures.
                LastError = Ex.Message;
                LastStatusCode = HttpStatusCode.BadRequest;
                HandleStatusChanged(HttpStatusCode.BadRequest);
            }
            // Reached for a non-HTTP response, a non-JSON or missing body, a swallowed error-body
            // failure, or any exception handled above.
            return defaultResponse;
        }
        /// <summary>
        /// Creates a <see cref="HttpWebRequest"/>.
        /// </summary>
        /// <param name="method">The web request method.</param>
        /// <param name="operation">Additional web request information.</param>
        /// <param name="credential">An optional credential.</param>
        /// <returns>The <see cref="HttpWebRequest"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="operation"/> is null.</exception>
        /// <exception cref="ArgumentException">Could not create base <see cref="Uri"/>.</exception>
        private HttpWebRequest Create(String method, String operation, NetworkCredential credential = null)
        {
            // An empty operation is treated the same as a null one.
            if (String.IsNullOrEmpty(operation)) {
                throw new ArgumentNullException(nameof(operation));
            }
            Uri u;
            if (!Uri.TryCreate(BaseUri, operation, out u)) {
                throw new ArgumentException("Could not create Uri", nameof(operation));
            }
            var r = (HttpWebRequest)WebRequest.Create(u);
            r.Method = method;
            r.KeepAlive = KeepAlive;
            // The same timeout limits both getting the response and each read or write on the
            // request and response streams.
            r.ReadWriteTimeout = Timeout;
            r.Timeout = Timeout;
            r.ProtocolVersion = HttpVersion.Version11;
            // An explicit Proxy takes precedence. ProxyCredentials is applied to the request's
            // default proxy only when no Proxy is set.
            if (Proxy != null) {
                r.Proxy = Proxy;
            }
            else if (ProxyCredentials != null) {
                r.Proxy.Credentials = ProxyCredentials;
            }
            r.UserAgent = Env.UserAgent;
            // The process's default credentials are not sent. Authentication comes only from the
            // Basic header below when a credential is given.
            r.UseDefaultCredentials = false;
            r.ContentType = ContentType;
            r.Accept = ContentType;
            // Asks for UTF-8, which matches the encoding used to write request bodies and read
            // responses.
            r.Headers.Add(HttpRequestHeader.AcceptCharset, "utf-8");
            if (credential != null) {
                // The header is the Base64 of the UTF-8 text "user:password". For example, user
                // "a" with password "b" gives "Basic YTpi".
                r.Headers[HttpRequestHeader.Authorization] = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(credential.UserName + ":" + credential.Password));
            }
            return r;
        }
        /// <summary>
        /// Make the serialize operation of the time stamp easier.
        /// </summary>
        private sealed class EpochTimestampSerializer : JsonConverter
        {
            /// <summary>
            /// The Unix epoch at midnight UTC is the zero point for the millisecond timestamps read
            /// and written below.
            /// </summary>
            readonly DateTime _epochTimestamp = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            /// <summary>
            /// Test if the object can be converted.
            /// </summary>
            /// <param name="objectType">the object type.</param>
            /// <returns>true if the object can be converted, otherwise false.</returns>
            public override Boolean CanConvert(Type objectType)
            {
                // Nullable DateTime is included, so a JSON null can come back as null for such
                // members.
                return objectType == typeof(DateTime) || objectType == typeof(DateTime?);
            }
            /// <summary>
            /// Deserialize the value from UTC to a local <see cref="DateTime"/>.
            /// </summary>
            /// <param name="reader">the json reader.</param>
            /// <param name="objectType">the object type.</param>
            /// <param name="existingValue">the current value.</param>
            /// <param name="serializer">the json serializer.</param>
            /// <returns>Return a <see cref="DateTime"/> from UTC.</returns>
            public override Object ReadJson(JsonReader reader, Type objectType, Object existingValue, Newtonsoft.Json.JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null) {
                    return null;
                }
                // Any non-integer token yields DateTime.MinValue rather than an error. This covers
                // a date string, kept as text by DateParseHandling.None, and a floating-point
                // number. An integer is added to the epoch as milliseconds and shifted to local
                // time.
                if (reader.TokenType != JsonToken.Integer) {
                    return DateTime.MinValue;
                }
                // We will convert the incoming UTC time to local time
                return System.TimeZone.CurrentTimeZone.ToLocalTime(_epochTimestamp.AddMilliseconds((Int64)reader.Value));
            }
            /// <summary>
            /// Serialize the value to UTC.
            /// </summary>
            /// <param name="writer">the json writer.</param>
            /// <param name="value">the value.</param>
            /// <param name="serializer">the json serializer.</param>
            public override void WriteJson(JsonWriter writer, Object value, Newtonsoft.Json.JsonSerializer serializer)
            {
                if (value is DateTime d) {
                    // The value is converted to UTC before subtracting, so a local time is shifted
                    // by its offset. Fractional milliseconds are truncated, so 1.9 ms after the
                    // epoch is written as 1.
                    writer.WriteValue((Int64)d.ToUniversalTime().Subtract(_epochTimestamp).TotalMilliseconds);
                }
                else {
                    // Anything that is not a DateTime, null included, is written as JSON null.
                    writer.WriteNull();
                }
            }
        }
    }
}
