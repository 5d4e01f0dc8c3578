/*
 * Lets WCF configuration attach a TokenEndpointBehavior to an endpoint, creating a fresh behavior
 * instance each time the element is applied.
 */
using System;
using System.ServiceModel.Configuration;

namespace Dalnolio.AntiVirus.Business.StartUpWizard.Repo.MMS
{
	public class AddTokenExtension : BehaviorExtensionElement
	{
		public override Type BehaviorType => typeof(TokenEndpointBehavior);

		protected override object CreateBehavior()
		{
			return new TokenEndpointBehavior();
		}
	}
}
