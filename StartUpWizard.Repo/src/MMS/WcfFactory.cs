/*
 * Creates WCF clients for the management service on the local machine over net.tcp port 7182,
 * building the address from an endpoint name and attaching a SecureTcpBinding with a 15-minute
 * send and receive timeout. Every call returns a new client, which is then owned by the caller.
 */
using System;
using System.Globalization;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS
{
	public class WcfFactory
	{
		private const string WcfServerEndpoint = "net.tcp://127.0.0.1:7182/dalnolio/{0}";

		private readonly TimeSpan _connectionReceiveTimeout = TimeSpan.FromMinutes(15);

		public PreInitStartupServiceChannelClient GetPreInitClient()
		{
			return Create<PreInitStartupServiceChannelClient, Contract.IPreInitStartupServiceChannel>("mms/admin/");
		}

		private TWcfClient Create<TWcfClient, TChannel>(string endpointName = "", bool streamed = false)
			where TWcfClient : ClientBase<TChannel>
			where TChannel : class
		{
			var uriBuilder =
				new UriBuilder(string.Format(CultureInfo.InvariantCulture, WcfServerEndpoint, endpointName));
			// TWcfClient must have a public constructor taking a Binding and an EndpointAddress,
			// otherwise Activator throws at run time.
			var client =
				(TWcfClient) Activator.CreateInstance(typeof(TWcfClient),
					new SecureTcpBinding(false, _connectionReceiveTimeout),
					new EndpointAddress(uriBuilder.Uri, EndpointIdentity.CreateDnsIdentity("Fabrikam Server")));

			// The constructor always receives a non-streamed binding; this line replaces it with
			// one that honours the streamed argument.
			client.Endpoint.Binding = new SecureTcpBinding(streamed, _connectionReceiveTimeout);

			if (client.ClientCredentials != null)
			{
				var certAuth = client.ClientCredentials.ServiceCertificate.Authentication;
				certAuth.RevocationMode = X509RevocationMode.NoCheck;
				certAuth.CertificateValidationMode = X509CertificateValidationMode.None;
			}

			return client;
		}
	}
}
