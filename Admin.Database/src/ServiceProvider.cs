/*
 * Hands out WCF client proxies for a fixed set of admin service contracts plus a main and a
 * file-transfer service, all reached either over named pipes (local host) or TCP (remote host).
 * Open picks the transport, builds one ChannelFactory per contract and proves reachability with a
 * throwaway channel of the main service. Invoke resolves the cached channel through GetService,
 * which recreates it when it is no longer open or has been idle for the send/receive timeout, then
 * runs the caller's delegate with optional outgoing headers. Close tears the factories down, and
 * Dispose does so only once a close was requested and the reference count has dropped below one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Security;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Controllers;
using Dalnolio.AntiVirus.Business.Admin.Server.Infrastructure.Wcf;

namespace Dalnolio.AntiVirus.Business.Admin.Database
{
	/// <summary>
	/// Implements a service provider by using WCF clients.
	/// </summary>
	internal sealed class ServiceProvider : IServiceProvider
	{
		#region Nested Types

		/// <summary>
		/// Used to encapsulate the calls using a lock for programmed WCF timeout.
		/// </summary>
		/// <typeparam name="TService">The type of the service.</typeparam>
		private sealed class Item<TService>
		{
			/// <summary>
			/// Null until Open builds the bindings and again after Close; GetService dereferences
			/// it without a check, so Invoke before a successful Open throws.
			/// </summary>
			public ChannelFactory<TService> Factory;
			public TService Service;
			/// <summary>
			/// UTC time of the last GetService call for this item, compared with the send/receive
			/// timeout to decide whether the cached channel is too old to reuse.
			/// </summary>
			public DateTime Used;
		}

		#endregion

		#region Constants

		/// <summary>
		/// Represents the timeout for send and receive requests.
		/// </summary>
		private static readonly TimeSpan _sendReceiveTimeout = TimeSpan.FromSeconds(900);

		#endregion

		#region Fields

		/// <summary>
		/// Keys are the contract types and values are boxed Item&lt;T&gt; instances of the same T,
		/// so Close and the binding builders reach their fields through dynamic; Invoke for a type
		/// not listed here throws KeyNotFoundException.
		/// </summary>
		private readonly Dictionary<Type, Object> _adminServices = new Dictionary<Type, Object>
		{
			{ typeof(IDashboardWcfController), new Item<IDashboardWcfController>() },
			{ typeof(IExchangeWcfController), new Item<IExchangeWcfController>() },
			{ typeof(IFirewallWcfController), new Item<IFirewallWcfController>() },
			{ typeof(IJobWcfController), new Item<IJobWcfController>() },
			{ typeof(INodeWcfController), new Item<INodeWcfController>() },
			{ typeof(IPatchingWcfController), new Item<IPatchingWcfController>() },
			{ typeof(IInstallWcfController), new Item<IInstallWcfController>() },
			{ typeof(IPolicyWcfController), new Item<IPolicyWcfController>() },
			{ typeof(IProtectionWcfController), new Item<IProtectionWcfController>() },
			{ typeof(ILinuxWcfController), new Item<ILinuxWcfController>() },
			{ typeof(ILogWcfController), new Item<ILogWcfController>() },
			{ typeof(IServerWcfController), new Item<IServerWcfController>() },
			{ typeof(IUpdateWcfController), new Item<IUpdateWcfController>() },
			{ typeof(ITenantWcfController), new Item<ITenantWcfController>() },
			{ typeof(IReportManagerWcfController), new Item<IReportManagerWcfController>() }
		};

		/// <summary>
		/// Gets a streamed binding, unlike every other contract.
		/// </summary>
		private readonly Item<IMmsFileServiceAdminWcfController> _mmsFileService = new Item<IMmsFileServiceAdminWcfController>();
		/// <summary>
		/// Its Factory being non-null is the marker that the provider is open: Open refuses to run
		/// again and Close uses it to detect an open state.
		/// </summary>
		private readonly Item<IMmsServiceAdminWcfController> _mmsService = new Item<IMmsServiceAdminWcfController>();
		/// <summary>
		/// Guards only the reference counter and the two close flags; the factories and channels
		/// are protected per item in GetService, not by this lock.
		/// </summary>
		private readonly Object _referenceCounterLock = new Object();
		/// <summary>
		/// Case-insensitive set of names and addresses of this machine, used by Open to decide
		/// between pipe and TCP transport.
		/// </summary>
		private readonly ICollection<string> _localAddress;

		/// <summary>
		/// Starts at one because the constructor counts its creator as the first user; every
		/// IncrementRefCounter must be paired with one Dispose.
		/// </summary>
		private Int32 _referenceCounter;
		private Boolean _markProviderToBeClosed;
		/// <summary>
		/// Set once the provider has really been closed so later Dispose calls neither decrement
		/// further nor close twice.
		/// </summary>
		private Boolean _doNotDisposeAgain;

		#endregion

		#region Instantiation

		/// <summary>
		/// Initializes a new instance of the <see cref="ServiceProvider"/> instance.
		/// </summary>
		internal ServiceProvider()
		{
			_localAddress = GetLocalAddress();
			// The creator owns the first reference, so a single Dispose after
			// ProviderShouldBeClosedAsSoonAsPossible is enough to close.
			IncrementRefCounter();
		}

		/// <summary>
		/// Only sets a flag; the actual close happens in the Dispose call that brings the counter
		/// below one.
		/// </summary>
		public void ProviderShouldBeClosedAsSoonAsPossible()
		{
			lock (_referenceCounterLock)
				_markProviderToBeClosed = true;
		}

		public void IncrementRefCounter()
		{
			lock (_referenceCounterLock)
				_referenceCounter++;
		}

		#endregion

		#region Methods

		/// <summary>
		/// Opens a connection to a given server.
		/// </summary>
		/// <param name="server">The server to connect to.</param>
		public Boolean Open(string server)
		{
			// Already open: a second Open returns false without touching the existing factories,
			// so callers must Close first to reconnect.
			if (_mmsService.Factory != null)
				return false;

			Uri targetUri;
			try
			{
				if (Uri.CheckHostName(server) == UriHostNameType.IPv6 && !server.StartsWith("["))
					server = "[" + server + "]";

				targetUri = new Uri(Uri.UriSchemeNetTcp + Uri.SchemeDelimiter + server);
			}
			catch (Exception)
			{
				// Host name is not in a valid format.
				return false;
			}

			// DnsSafeHost is compared against a set built with the same Uri conversion for IPv6
			// addresses, so an address matches whether it was given bracketed or not.
			var local = _localAddress.Contains(targetUri.DnsSafeHost);
			var successful = false;

			ICommunicationObject channel = null;
			try
			{
				// Both builders assign every factory, including the file and admin ones, even
				// though only the main service is probed below.
				if (local)
					CreatePipeBindings();
				else
					CreateTcpBindings(targetUri);

				// Test if system is reachable.
				channel = _mmsService.Factory?.CreateChannel() as ICommunicationObject;
				// Null when CreateTcpFactory's cast failed; successful then stays false and the
				// provider is closed again.
				if (channel != null)
				{
					channel.Open();
					// Open can return without throwing yet leave a non-opened state, so the state
					// is checked explicitly.
					successful = (channel.State == CommunicationState.Opened);
				}
			}
			catch (Exception)
			{
				// Host is not reachable.
			}
			finally
			{
				// The probe channel is never reused; Invoke creates its own channels through
				// GetService.
				CloseOrAbort(channel);
			}

			// Resetting the factories on failure lets a later Open attempt run instead of being
			// blocked by the guard at the top.
			if (!successful)
				Close(true);

			return successful;
		}

		/// <summary>
		/// Closes the service provider.
		/// </summary>
		/// <param name="forceAbort">if set to <c>true</c> the underlying channels will be aborted.</param>
		public void Close(Boolean forceAbort = false)
		{
			if (_mmsService.Factory != null)
			{
				CloseOrAbort(_mmsService.Factory, forceAbort);
				// Nulling both fields is what makes a later Open possible and forces GetService to
				// build a fresh channel.
				_mmsService.Factory = null;
				_mmsService.Service = null;
			}

			if (_mmsFileService.Factory != null)
			{
				CloseOrAbort(_mmsFileService.Factory, forceAbort);
				_mmsFileService.Factory = null;
				_mmsFileService.Service = null;
			}

			// dynamic lets the loop read and write Factory and Service on each boxed Item<T>
			// without knowing T.
			foreach (dynamic item in _adminServices.Values)
			{
				if (item.Factory != null)
				{
					CloseOrAbort(item.Factory, forceAbort);
					item.Factory = null;
					item.Service = null;
				}
			}
		}

		/// <summary>
		/// Calls the service and expects a result.
		/// </summary>
		/// <typeparam name="TService">The type of the service.</typeparam>
		/// <typeparam name="TResult">The type of the result.</typeparam>
		/// <param name="token">The application token.</param>
		/// <param name="action">The action.</param>
		public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action)
		{
			// Delegates with isReAuth false, so an empty token means no header at all.
			return Invoke(token, action, false);
		}

		/// <summary>
		/// Calls the service and expects a result.
		/// </summary>
		/// <typeparam name="TService">The type of the service.</typeparam>
		/// <typeparam name="TResult">The type of the result.</typeparam>
		/// <param name="token">The application token.</param>
		/// <param name="action">The action.</param>
		/// <param name="isReAuth">Is reAuth operation</param>
		public TResult Invoke<TService, TResult>(string token, Func<TService, TResult> action, bool isReAuth)
		{
			TService service = default(TService);
			try
			{
				// The two dedicated services live in their own fields; every other contract is
				// looked up in the dictionary and the dynamic argument lets the runtime pick the
				// matching GetService<T>.
				if (typeof(TService) == typeof(IMmsServiceAdminWcfController))
					service = (TService)GetService(_mmsService);
				else if (typeof(TService) == typeof(IMmsFileServiceAdminWcfController))
					service = (TService)GetService(_mmsFileService);
				else
					service = GetService((dynamic)_adminServices[typeof(TService)]);

				// Null or empty token skips the token header; the reAuth header is only ever sent
				// in this branch.
				if (String.IsNullOrEmpty(token))
				{
					//ReAut-Operation
					if (isReAuth)
					{
						// Headers added to OperationContext.Current apply only to calls made while
						// the scope is active, so the action runs inside it and the scope is
						// disposed after the result is returned.
						using (OperationContextScope scope = new OperationContextScope((IContextChannel)service))
						{
							// The header carries the value true under the same namespace as the
							// token header.
							OperationContext.Current.OutgoingMessageHeaders.Add(
								MessageHeader.CreateHeader("reAuth", @"http://services.dalnolio.de/mms", true));

							return action.Invoke(service);
						}
					}

					return action.Invoke(service);
				}

				// The channel is cast to IContextChannel, which GetService already verified when
				// it created it.
				using (OperationContextScope scope = new OperationContextScope((IContextChannel)service))
				{
					OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("X-App-Token", @"http://services.dalnolio.de/mms", token));

					return action.Invoke(service);
				}
			}
			catch (Exception)
			{
				// A failed call leaves the cached channel closed or aborted, so the next
				// GetService sees a non-opened state and replaces it; the original exception is
				// rethrown unchanged.
				if (service is ICommunicationObject)
					CloseOrAbort(service as ICommunicationObject);

				throw;
			}
		}

		/// <summary>
		/// Calls the service and expects no result.
		/// </summary>
		/// <typeparam name="TService">The type of the service.</typeparam>
		/// <param name="token">The application token.</param>
		/// <param name="action">The action.</param>
		public void Invoke<TService>(string token, Action<TService> action)
		{
			TService service = default(TService);
			try
			{
				if (typeof(TService) == typeof(IMmsServiceAdminWcfController))
					service = (TService)GetService(_mmsService);
				else if (typeof(TService) == typeof(IMmsFileServiceAdminWcfController))
					service = (TService)GetService(_mmsFileService);
				else
					service = GetService((dynamic)_adminServices[typeof(TService)]);

				// Same flow as the result-returning overload but without a reAuth variant.
				if (String.IsNullOrEmpty(token))
				{
					action.Invoke(service);
					return;
				}

				using (OperationContextScope scope = new OperationContextScope((IContextChannel)service))
				{
					OperationContext.Current.OutgoingMessageHeaders.Add(MessageHeader.CreateHeader("X-App-Token", @"http://services.dalnolio.de/mms", token));
					action.Invoke(service);
				}
			}
			catch
			{
				if (service is ICommunicationObject)
					CloseOrAbort(service as ICommunicationObject);

				throw;
			}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Gets the local address.
		/// </summary>
		private ICollection<string> GetLocalAddress()
		{
			// Each lookup below is wrapped separately so one failing source still leaves the
			// others and the fixed loopback names in the set.
			var addresses = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			try
			{
				var prop = IPGlobalProperties.GetIPGlobalProperties();
				addresses.Add(prop.HostName);
				if (!String.IsNullOrEmpty(prop.DomainName))
					addresses.Add(prop.HostName + "." + prop.DomainName);
			}
			catch
			{
			}

			try
			{
				var hostName = Dns.GetHostName();
				addresses.Add(hostName);
				// IPv6 addresses are converted through a Uri's DnsSafeHost so they match the
				// format Open compares against; IPv4 addresses are stored as their plain text.
				foreach (var address in Dns.GetHostAddresses(hostName).Where(p => p.AddressFamily == AddressFamily.InterNetwork || p.AddressFamily == AddressFamily.InterNetworkV6))
					addresses.Add(address.AddressFamily == AddressFamily.InterNetworkV6 ? new Uri($"{Uri.UriSchemeNetTcp}{Uri.SchemeDelimiter}[{address}]").DnsSafeHost : address.ToString());
			}
			catch
			{
			}

			try
			{
				addresses.Add(Environment.MachineName);
			}
			catch
			{
			}

			// Added unconditionally so loopback targets always select the pipe transport even when
			// every lookup above failed.
			addresses.Add("localhost");
			addresses.Add("127.0.0.1");
			if (Socket.OSSupportsIPv6)
				addresses.Add(new Uri(Uri.UriSchemeNetTcp + Uri.SchemeDelimiter + @"[::1]").DnsSafeHost);

			return addresses;
		}

		/// <summary>
		/// Sets the max items in object graph.
		/// </summary>
		/// <param name="contract">The contract description.</param>
		private void SetMaxItemsInObjectGraph(ContractDescription contract)
		{
			// Lifts the serializer's object-graph limit to Int32.MaxValue for each operation;
			// operations without a DataContractSerializerOperationBehavior keep their defaults.
			foreach (var operation in contract.Operations)
			{
				var serializerBehavior = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
				if (serializerBehavior != null)
					serializerBehavior.MaxItemsInObjectGraph = Int32.MaxValue;
			}
		}

		/// <summary>
		/// Gets values with a selector of an attribute of a given type.
		/// </summary>
		/// <typeparam name="TAttribute">The type of the attribute.</typeparam>
		/// <typeparam name="TValue">The type of the values.</typeparam>
		/// <param name="type">The type.</param>
		/// <param name="valueSelector">The value selector.</param>
		private TValue GetAttributeValue<TAttribute, TValue>(Type type, Func<TAttribute, TValue> valueSelector) where TAttribute : Attribute
		{
			// Inherited attributes are included; when none is found the default is returned, which
			// for the Name selector is null, and the service path then ends at the admin base
			// path.
			var attribute = type.GetCustomAttributes(typeof(TAttribute), true).FirstOrDefault() as TAttribute;
			return attribute != null ? valueSelector(attribute) : default(TValue);
		}

		/// <summary>
		/// Builds an uri with the host of a given uri and a path.
		/// </summary>
		/// <param name="targetUri">The target uri.</param>
		/// <param name="path">The path.</param>
		private Uri BuildUri(Uri targetUri, string path)
		{
			var uriB = new UriBuilder(path) { Host = targetUri.Host };
			// A target with no port, or with the scheme's default port, keeps the template's port.
			if (!targetUri.IsDefaultPort)
				uriB.Port = targetUri.Port;

			return uriB.Uri;
		}

		/// <summary>
		/// Creates the bindings.
		/// </summary>
		/// <param name="targetUri">The URI.</param>
		private void CreateTcpBindings(Uri targetUri)
		{
			// Create main service.
			var uri = BuildUri(targetUri, "net.tcp://localhost:7182/dalnolio/mms/admin/");
			_mmsService.Factory = CreateTcpFactory(typeof(IMmsServiceAdminWcfController), uri) as ChannelFactory<IMmsServiceAdminWcfController>;

			// Create file transmission service.
			uri = BuildUri(targetUri, "net.tcp://localhost:7182/dalnolio/mms/admin/file/");
			_mmsFileService.Factory = CreateTcpFactory(typeof(IMmsFileServiceAdminWcfController), uri, true) as ChannelFactory<IMmsFileServiceAdminWcfController>;

			// Create all other services.
			foreach (var item in _adminServices)
			{
				// The contract's ServiceContractAttribute Name becomes the last path segment, e.g.
				// a hypothetical Name "Jobs" gives ".../mms/admin/Jobs".
				var name = GetAttributeValue(item.Key, (ServiceContractAttribute attribute) => attribute.Name);
				uri = BuildUri(targetUri, "net.tcp://localhost:7182/dalnolio/mms/admin/" + name);
				((dynamic)item.Value).Factory = (dynamic)CreateTcpFactory(item.Key, uri);
			}
		}

		/// <summary>
		/// Creates the pipe bindings.
		/// </summary>
		private void CreatePipeBindings()
		{
			// Create main service.
			_mmsService.Factory = CreatePipeFactory(typeof(IMmsServiceAdminWcfController), "net.pipe://localhost/dalnolio/mms/admin/") as ChannelFactory<IMmsServiceAdminWcfController>;

			// Create file transmission service.
			_mmsFileService.Factory = CreatePipeFactory(typeof(IMmsFileServiceAdminWcfController), "net.pipe://localhost/dalnolio/mms/admin/file/", true) as ChannelFactory<IMmsFileServiceAdminWcfController>;

			// Create all other services.
			foreach (var item in _adminServices)
			{
				// Same naming scheme as the TCP builder but with a fixed local pipe address, so
				// the target host is not used here.
				var name = GetAttributeValue(item.Key, (ServiceContractAttribute attribute) => attribute.Name);
				var uri = "net.pipe://localhost/dalnolio/mms/admin/" + name;
				((dynamic)item.Value).Factory = (dynamic)CreatePipeFactory(item.Key, uri);
			}
		}

		/// <summary>
		/// Creates a pipe factory with a given uri.
		/// </summary>
		/// <param name="serviceType">Type of the service.</param>
		/// <param name="uri">The uri.</param>
		/// <param name="streamed">if set to <c>true</c> the created binding should support a streamed mode.</param>
		private object CreatePipeFactory(Type serviceType, string uri, bool streamed = false)
		{
			// The contract type is known only at run time, so the closed ChannelFactory<T> is
			// created by reflection with the (binding, address) constructor.
			var factory = Activator.CreateInstance(typeof(ChannelFactory<>).MakeGenericType(serviceType), new WcfPipeBinding(streamed, _sendReceiveTimeout), new EndpointAddress(uri));
			SetMaxItemsInObjectGraph(((ChannelFactory)factory).Endpoint.Contract);

			return factory;
		}

		/// <summary>
		/// Creates a tcp factory with a given uri.
		/// </summary>
		/// <param name="serviceType">Type of the service.</param>
		/// <param name="uri">The uri.</param>
		/// <param name="streamed">if set to <c>true</c> the created binding should support a streamed mode.</param>
		private object CreateTcpFactory(Type serviceType, Uri uri, bool streamed = false)
		{
			// The result is cast to the non-generic base so it can be configured without knowing
			// T; a failed cast leaves null, which the callers' as-cast passes on into the item.
			var factory = Activator.CreateInstance(typeof(ChannelFactory<>).MakeGenericType(serviceType), new WcfTcpBinding(streamed, _sendReceiveTimeout), new EndpointAddress(uri, EndpointIdentity.CreateDnsIdentity("G Data Server"))) as ChannelFactory;
			// The credential and serializer settings must be applied here, before any channel is
			// created from the factory.
			if (factory != null)
			{
				if (factory.Credentials != null)
				{
					var authentication = factory.Credentials.ServiceCertificate.Authentication;
					authentication.RevocationMode = X509RevocationMode.NoCheck;
					authentication.CertificateValidationMode = X509CertificateValidationMode.None;
				}

				SetMaxItemsInObjectGraph(factory.Endpoint.Contract);
			}

			return factory;
		}

		/// <summary>
		/// Closes or aborts a communication channel.
		/// </summary>
		/// <param name="channel">The communication channel.</param>
		/// <param name="forceAbort">if set to <c>true</c> the channel will always be aborted.</param>
		private static void CloseOrAbort(ICommunicationObject channel, Boolean forceAbort = false)
		{
			// Tolerates null so callers can pass an uncreated or failed channel directly.
			if (channel == null) return;

			try
			{
				// Unsubscribing first keeps the abort below from re-entering this method through
				// OnFaulted.
				channel.Faulted -= OnFaulted;
				var state = channel.State;
				// A graceful Close is attempted only on a live channel when no abort was forced;
				// closed or faulted channels, or forceAbort true, go straight to Abort.
				if (state != CommunicationState.Closed && state != CommunicationState.Faulted && !forceAbort)
					channel.Close();
			}
			catch (Exception)
			{
				// Ignore every exception. Just abort!
			}
			finally
			{
				// Always abort channel and ignore every exception.
				try
				{
					// Runs even after a successful Close, but then the state is Closed and nothing
					// happens; any exception from Abort is swallowed so teardown never throws.
					if (channel.State != CommunicationState.Closed)
						channel.Abort();
				}
				catch
				{
					// ignored
				}
			}
		}

		/// <summary>
		/// Gets a service from a given item.
		/// </summary>
		/// <typeparam name="TService">The service type.</typeparam>
		/// <param name="item">The item.</param>
		private static TService GetService<TService>(Item<TService> item)
		{
			// Locking the item serialises channel creation and replacement per contract, while
			// different contracts proceed in parallel.
			lock (item)
			{
				// First use after Open: create, hook the fault handler, set the operation timeout
				// and open the channel.
				if (item.Service == null)
				{
					item.Service = item.Factory.CreateChannel();
					var channel = item.Service as IContextChannel;
					if (channel == null)
						throw new CommunicationObjectFaultedException("CreateChannel");

					channel.Faulted += OnFaulted;
					channel.OperationTimeout = _sendReceiveTimeout;
					channel.Open();
				}
				else
				{
					var channel = item.Service as IContextChannel;
					// Replaced when no longer opened or idle too long, e.g. last used 900 seconds
					// ago meets the 900-second timeout and a new channel is built.
					if (channel != null && (channel.State != CommunicationState.Opened || DateTime.UtcNow - item.Used >= _sendReceiveTimeout))
					{
						CloseOrAbort(channel);
						item.Service = item.Factory.CreateChannel();
						channel = item.Service as IContextChannel;
						if (channel == null)
							throw new CommunicationObjectFaultedException("CreateChannel");

						channel.Faulted += OnFaulted;
						channel.OperationTimeout = _sendReceiveTimeout;
						channel.Open();
					}
				}

				// Used for WCF timeout calculation. Every call extends the WCF connection by the WCF timeout.
				item.Used = DateTime.UtcNow;

				// The same channel instance is handed to concurrent callers of this contract; only
				// its creation is guarded by the lock.
				return item.Service;
			}
		}

		/// <summary>
		/// Handles the Faulted event of a channel and closes or aborts the faulted channel.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
		private static void OnFaulted(object sender, EventArgs e)
		{
			// A faulted channel is aborted here, and the next GetService sees a non-opened state
			// and creates a replacement.
			CloseOrAbort(sender as ICommunicationObject);
		}

		#endregion

		#region IDisposable

		/// <summary>
		/// Dispose IServiceProvider.
		/// </summary>
		public void Dispose()
		{
			// The decision is taken under the lock, but Close runs outside it so channel teardown
			// does not block IncrementRefCounter or other Dispose calls.
			bool close = false;
			lock (_referenceCounterLock)
			{
				// After the real close, further Dispose calls return without touching the counter.
				if (_doNotDisposeAgain)
					return;

				_referenceCounter--;

				// Both conditions are needed: without a close request the counter can drop to zero
				// or below and the provider stays open; e.g. two references and a request close
				// only on the second Dispose.
				if (_markProviderToBeClosed && _referenceCounter < 1)
				{
					close = true;
					_doNotDisposeAgain = true;
				}
			}
			
			if (close)
			{
				// Forced abort: channels and factories are aborted without a graceful close.
				Close(true);
				lock (_referenceCounterLock)
					_markProviderToBeClosed = false;
			}
		}

		#endregion
	}
}
