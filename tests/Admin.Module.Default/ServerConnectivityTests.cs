/*
 * Checks that ServerConnectivity copies Server and Name, exposed as Domain, from a
 * ServerEndpointConnectivity. It also maps the endpoint's Result onto the ServerConnectionState
 * shown in the bar. A null endpoint yields ServerConnectionState.None.
 */
using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard;
using Dalnolio.AntiVirus.Business.Admin.Module.Default.Services;
using Xunit;

namespace Dalnolio.AntiVirus.Business.Tests.ModuleDefault
{
    public class ServerConnectivityTests
    {
        /// <summary>
        /// Each row pairs a result with its expected state. Unauthorized becomes a warning rather
        /// than an error, and None stays None.
        /// </summary>
        [Theory]
        [InlineData(ServerEndpointConnectivityResult.Successfull, ServerConnectionState.Ok)]
        [InlineData(ServerEndpointConnectivityResult.Unauthorized, ServerConnectionState.Warn)]
        [InlineData(ServerEndpointConnectivityResult.Error, ServerConnectionState.Error)]
        [InlineData(ServerEndpointConnectivityResult.None, ServerConnectionState.None)]
        public void AnEndpointsResultBecomesTheStateTheBarShows(ServerEndpointConnectivityResult result, ServerConnectionState state)
        {
            var connectivity = new ServerConnectivity(new ServerEndpointConnectivity { Server = "mms", Name = "update.example", Result = result });

            Assert.Equal(state, connectivity.ConnectivityStatus);
            Assert.Equal("mms", connectivity.Server);
            Assert.Equal("update.example", connectivity.Domain);
        }

        [Fact]
        public void NoEndpointGivesNoState()
        {
            // The constructor accepts a null endpoint without throwing and reports no state.
            Assert.Equal(ServerConnectionState.None, new ServerConnectivity(null).ConnectivityStatus);
        }
    }
}
