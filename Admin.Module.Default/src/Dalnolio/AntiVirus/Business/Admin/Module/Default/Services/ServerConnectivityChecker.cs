/*
 * Runs a connectivity check against the configured servers through the admin service and turns
 * each endpoint result into a display model. ConnectivityService is a MEF export that is created
 * anew for each import. CheckServerConnectivityStatus starts the Begin/End connectivity pair with
 * the connected-server list and hands the endpoints to the caller's callback. ServerConnectivity
 * wraps one ServerEndpointConnectivity and maps its result enum onto a ServerConnectionState.
 */
using System;

using Dalnolio.AntiVirus.Business.Admin.Database.Infrastructure.Dashboard;
using Dalnolio.AntiVirus.Business.Admin.Infrastructure.Services;

namespace Dalnolio.AntiVirus.Business.Admin.Module.Default.Services
{
  using System.Collections.Generic;
  using System.ComponentModel.Composition;

  [Export(typeof(IConnectivityService))]
  [PartCreationPolicy(CreationPolicy.NonShared)]
  public class ConnectivityService : IConnectivityService
  {
    private readonly IAdminServiceProvider _adminService;
    private readonly IAdminServiceSettings _serviceSettings;

    [ImportingConstructor]
    public ConnectivityService(IAdminServiceProvider adminService, IAdminServiceSettings serviceSettings)
    {
      _adminService = adminService;
      _serviceSettings = serviceSettings;
    }
    
    public void CheckServerConnectivityStatus(Action<IEnumerable<ServerEndpointConnectivity>> resultAction)
    {
      // The begin and end selectors name the service operation, ConnectedServers is the request
      // argument, and resultAction receives the endpoint list.
      _adminService.InvokeAsync(b=>b.BeginCheckConnectivity, e=>e.EndCheckConnectivity, _serviceSettings.ConnectedServers, resultAction);
    }
  }

  public class ServerConnectivity
  {
    public ServerConnectivity(ServerEndpointConnectivity serverEndpointConnectivity)
    {
      // A null endpoint leaves Server and Domain null and ConnectivityStatus at the enum's default
      // value.
      if (serverEndpointConnectivity == null)
      {
        return;
      }

      Server = serverEndpointConnectivity.Server;
      Domain = serverEndpointConnectivity.Name;
      ConnectivityStatus = ConvertToServerConnectionState(serverEndpointConnectivity.Result);
    }

    private static ServerConnectionState ConvertToServerConnectionState(ServerEndpointConnectivityResult serverEnppointConnectivityResult)
    {
      switch (serverEnppointConnectivityResult)
      {
        case ServerEndpointConnectivityResult.None:
          return ServerConnectionState.None;
        case ServerEndpointConnectivityResult.Successfull:
          return ServerConnectionState.Ok;
        // Unauthorized is shown as a warning, not an error.
        case ServerEndpointConnectivityResult.Unauthorized:
          return ServerConnectionState.Warn;
        case ServerEndpointConnectivityResult.Error:
          return ServerConnectionState.Error;
        // Any result value not listed falls back to None.
        default:
          return ServerConnectionState.None;
      }
    }

    public string Server { get; }

    public string Domain { get; }

    public ServerConnectionState ConnectivityStatus { get; }
  }
}
