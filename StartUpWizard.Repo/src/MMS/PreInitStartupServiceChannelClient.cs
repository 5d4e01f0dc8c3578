using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;

using Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS.Contract;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS
{
	[DebuggerStepThrough]
	[GeneratedCode("System.ServiceModel", "4.0.0.0")]
	public class
		PreInitStartupServiceChannelClient : ClientBase<IPreInitStartupServiceChannel>,
			IPreInitStartupServiceChannel
	{
		public PreInitStartupServiceChannelClient()
		{
		}

		public PreInitStartupServiceChannelClient(string endpointConfigurationName) :
			base(endpointConfigurationName)
		{
		}

		public PreInitStartupServiceChannelClient(string endpointConfigurationName, string remoteAddress) :
			base(endpointConfigurationName, remoteAddress)
		{
		}

		public PreInitStartupServiceChannelClient(string endpointConfigurationName, EndpointAddress remoteAddress) :
			base(endpointConfigurationName, remoteAddress)
		{
		}

		public PreInitStartupServiceChannelClient(Binding binding, EndpointAddress remoteAddress) :
			base(binding, remoteAddress)
		{
		}

		public Task<CheckLoginResult> CheckLoginAsync(CheckLoginParam param)
		{
			return Channel.CheckLoginAsync(param);
		}

		public CheckLoginResult CheckLogin(CheckLoginParam param)
		{
			return Channel.CheckLogin(param);
		}

		public GetServerStateResult GetServerState(GetServerStateParam p)
		{
			return Channel.GetServerState(p);
		}

		public Task<GetServerStateResult> GetServerStateAsync(GetServerStateParam p)
		{
			return Channel.GetServerStateAsync(p);
		}

		public void SetActionGuid(Guid actionGuid)
		{
			Channel.SetActionGuid(actionGuid);
		}

		public Task SetActionGuidAsync(Guid actionGuid)
		{
			return Channel.SetActionGuidAsync(actionGuid);
		}

		public void SetTelemetry(Guid telemetryIdent)
		{
			Channel.SetTelemetry(telemetryIdent);
		}

		public Task SetTelemetryAsync(Guid telemetryIdent)
		{
			return Channel.SetTelemetryAsync(telemetryIdent);
		}

		public Task<TechnologyCache> GetTechnologyCacheAsync()
		{
			return Channel.GetTechnologyCacheAsync();
		}

		public TechnologyCache GetTechnologyCache()
		{
			return Channel.GetTechnologyCache();
		}
	}
}
