/*
 * Adds an X-App-Token SOAP header to every outgoing client message and keeps a process-wide token
 * value that a timer resets. TokenEndpointBehavior, when applied to a client, clears the stored
 * token and registers a TokenInspector; the inspector writes the string it was built with into
 * each request. TokenStore is a lazily created singleton guarded by a lock, and its timer blanks
 * the token every four minutes. The inspector never reads TokenStore, so the header value is fixed
 * at the moment the behavior is applied.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS
{
	public class TokenEndpointBehavior : IEndpointBehavior
	{
        /// <summary>
        /// Static, so all behavior instances share it and only one of them at a time can reset the
        /// store and add its inspector.
        /// </summary>
        private static readonly object _lockObj = new object();

		public TokenEndpointBehavior()
		{
			// Constructing a behavior resets the token and, on first use, creates the singleton
			// store and starts its timer.
			TokenStore.SetToken(string.Empty);
		}

		public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
		{
		}

		/// <summary>
		///     Implements a modification or extension of the client across an endpoint.
		/// </summary>
		/// <param name="endpoint">The endpoint that is to be customized.</param>
		/// <param name="clientRuntime">The client runtime to be customized.</param>
		public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
		{
            lock (_lockObj)
            {
                TokenStore.SetToken(string.Empty);
                // The inspector is given an empty string, so every request from this client
                // carries an empty header value.
                var inspector = new TokenInspector(string.Empty);
                clientRuntime.MessageInspectors.Add(inspector);
            }
        }

		/// <summary>
		///     Implements a modification or extension of the service across an endpoint.
		/// </summary>
		/// <param name="endpoint">The endpoint that exposes the contract.</param>
		/// <param name="endpointDispatcher">The endpoint dispatcher to be modified or extended.</param>
		public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
		{
		}

		public void Validate(ServiceEndpoint endpoint)
		{
		}
	}

	public class TokenInspector : IClientMessageInspector
	{
		private readonly string _token;

		public TokenInspector(string token)
		{
			_token = token;
		}

		public void AfterReceiveReply(ref Message reply, object correlationState)
		{
		}

		public object BeforeSendRequest(ref Message request, IClientChannel channel)
		{
			// The null-conditional skips a null request instead of throwing; returning null means
			// AfterReceiveReply gets no correlation state, which it does not use.
			request?.Headers.Add(MessageHeader.CreateHeader("X-App-Token", "http://services.fabrikam.example/mms", _token));

			return null;
		}
	}

	public class TokenStore : System.IDisposable
	{
        /// <summary>
        /// Lazy&lt;T&gt; built this way is thread-safe by default, so only one store, and only one
        /// timer, is ever created.
        /// </summary>
        private static readonly System.Lazy<TokenStore> _store = new System.Lazy<TokenStore>(() =>
        {
            return new TokenStore();
        });

        private static readonly object _lockObj = new object();

        private readonly System.Timers.Timer _timer;

        private string Token { get; set; }

        private TokenStore()
        {
            // Four minutes is 240,000 milliseconds; the timer repeats by default and fires on a
            // thread pool thread, which is why SetToken takes the lock.
            _timer = new System.Timers.Timer(System.TimeSpan.FromMinutes(4).TotalMilliseconds);
            _timer.Elapsed += (_, __) => SetToken("");
            _timer.Start();
        }

        public static string GetToken()
        {
            lock (_lockObj)
            {
                return _store.Value.Token;
            }
        }

        public static void SetToken(string token)
        {
            lock (_lockObj)
            {
                _store.Value.Token = token;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _timer?.Dispose();
            }
        }
    }
}
